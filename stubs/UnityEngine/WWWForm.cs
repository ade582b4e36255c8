// Stand-in for the Unity engine's WWWForm: form fields for a WWW POST, sent url-encoded, or as multipart/form-data once binary data is added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        class Field
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
        }

        readonly List<Field> m_fields = new List<Field>();
        readonly string m_boundary = "----UnityStandInBoundary" + Guid.NewGuid().ToString("N");
        bool m_multipart;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            Field f = new Field();
            f.name = fieldName;
            f.data = e.GetBytes(value ?? "");
            m_fields.Add(f);
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            Field f = new Field();
            f.name = fieldName;
            f.data = contents ?? new byte[0];
            f.fileName = fileName ?? fieldName + ".dat";
            f.mimeType = mimeType ?? "application/octet-stream";
            m_fields.Add(f);
            m_multipart = true;
        }

        public Hashtable headers
        {
            get
            {
                Hashtable h = new Hashtable();
                h["Content-Type"] = m_multipart ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream s = new MemoryStream();
                if (!m_multipart)
                {
                    for (int n = 0; n < m_fields.Count; n++)
                    {
                        // Each field's stored bytes are decoded as UTF-8 and then escaped, so the
                        // url-encoded body does not keep the Encoding passed to AddField in this
                        // stub. Unity escapes the field's stored bytes as they are.
                        string part = (n > 0 ? "&" : "") + Uri.EscapeDataString(m_fields[n].name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_fields[n].data));
                        byte[] b = Encoding.ASCII.GetBytes(part);
                        s.Write(b, 0, b.Length);
                    }
                    return s.ToArray();
                }
                foreach (Field f in m_fields)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(m_boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(f.name).Append('"');
                    if (f.fileName != null)
                    {
                        head.Append("; filename=\"").Append(f.fileName).Append("\"\r\nContent-Type: ").Append(f.mimeType);
                    }
                    else
                    {
                        head.Append("\r\nContent-Type: text/plain; charset=\"utf-8\"");
                    }
                    head.Append("\r\n\r\n");
                    byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
                    s.Write(hb, 0, hb.Length);
                    s.Write(f.data, 0, f.data.Length);
                    s.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_boundary + "--\r\n");
                s.Write(end, 0, end.Length);
                return s.ToArray();
            }
        }
    }
}
