// Part of the engine stand-in (no Unity type): how many elements a prefab's serialized array or List held, read from the script's own code: the largest constant index it reads from it, plus one.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class ArrayLengths
    {
        internal static readonly Dictionary<short, OpCode> s_opcodes = new Dictionary<short, OpCode>();
        static readonly Dictionary<Type, Dictionary<FieldInfo, int>> s_byType = new Dictionary<Type, Dictionary<FieldInfo, int>>();

        static ArrayLengths()
        {
            foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                OpCode op = (OpCode)f.GetValue(null);
                s_opcodes[op.Value] = op;
            }
        }

        internal static int For(FieldInfo field)
        {
            Type owner = field.DeclaringType;
            Dictionary<FieldInfo, int> lengths;
            if (!s_byType.TryGetValue(owner, out lengths))
            {
                lengths = new Dictionary<FieldInfo, int>();
                // Only code in the field's declaring type and its nested types is read, so an
                // index read from a subclass or any other class does not lengthen the field.
                Scan(owner, owner, lengths);
                s_byType[owner] = lengths;
            }
            int n;
            // A field never read at a constant index counts as one element, which Assets.Fill uses
            // as the length of an empty array or List, whereas the engine takes each array's
            // length from the prefab's serialized data, not from the script's code.
            return lengths.TryGetValue(field, out n) ? n : 1;
        }

        static void Scan(Type owner, Type type, Dictionary<FieldInfo, int> lengths)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            List<MethodBase> methods = new List<MethodBase>(type.GetMethods(all));
            methods.AddRange(type.GetConstructors(all));
            foreach (MethodBase m in methods)
            {
                byte[] il;
                try
                {
                    MethodBody body = m.GetMethodBody();
                    il = body == null ? null : body.GetILAsByteArray();
                }
                catch (Exception)
                {
                    il = null;
                }
                if (il != null)
                {
                    ScanBody(owner, m, il, lengths);
                }
            }
            foreach (Type nested in type.GetNestedTypes(all))
            {
                Scan(owner, nested, lengths);
            }
        }

        // Finds "ldfld <array or List field of owner>; ldc.i4 N; ldelem (or List's get_Item)" and keeps the largest N + 1 for each field.
        static void ScanBody(Type owner, MethodBase method, byte[] il, Dictionary<FieldInfo, int> lengths)
        {
            FieldInfo lastField = null;
            int lastFieldEnd = -1;
            int constant = -1;
            int constantEnd = -1;
            int pos = 0;
            while (pos < il.Length)
            {
                int start = pos;
                short value = il[pos++];
                if (value == 0xFE && pos < il.Length)
                {
                    value = (short)(0xFE00 | il[pos++]);
                }
                OpCode op;
                if (!s_opcodes.TryGetValue(value, out op))
                {
                    // An opcode missing from the table ends this method's scan, so constant-index
                    // reads after it add nothing.
                    return;
                }
                int operand = pos;
                pos += OperandSize(op, il, pos);
                if (op == OpCodes.Ldfld || op == OpCodes.Ldsfld)
                {
                    lastField = Resolve(method, BitConverter.ToInt32(il, operand));
                    lastFieldEnd = pos;
                    if (lastField != null && (lastField.DeclaringType != owner || !(lastField.FieldType.IsArray || IsList(lastField.FieldType))))
                    {
                        lastField = null;
                    }
                }
                else if (start == lastFieldEnd && lastField != null && IsConstant(op, il, operand, out constant))
                {
                    constantEnd = pos;
                }
                else if (start == constantEnd && lastField != null && (op.Name.StartsWith("ldelem") || (op == OpCodes.Callvirt && IsList(lastField.FieldType) && ResolveMethod(method, BitConverter.ToInt32(il, operand)) == "get_Item")))
                {
                    int old;
                    if (!lengths.TryGetValue(lastField, out old) || old < constant + 1)
                    {
                        lengths[lastField] = constant + 1;
                    }
                    lastField = null;
                }
            }
        }

        static bool IsConstant(OpCode op, byte[] il, int operand, out int value)
        {
            value = -1;
            if (op == OpCodes.Ldc_I4_S)
            {
                value = (sbyte)il[operand];
            }
            else if (op == OpCodes.Ldc_I4)
            {
                value = BitConverter.ToInt32(il, operand);
            }
            else if (op.Value >= OpCodes.Ldc_I4_0.Value && op.Value <= OpCodes.Ldc_I4_8.Value)
            {
                value = op.Value - OpCodes.Ldc_I4_0.Value;
            }
            // Only indices 0 to 63 count: a read at index 70 leaves the field at the length its
            // other reads give, or at one.
            return value >= 0 && value < 64;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static string ResolveMethod(MethodBase method, int token)
        {
            try
            {
                Type[] typeArgs = method.DeclaringType != null && method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
                Type[] methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;
                return method.Module.ResolveMethod(token, typeArgs, methodArgs).Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static FieldInfo Resolve(MethodBase method, int token)
        {
            try
            {
                Type[] typeArgs = method.DeclaringType != null && method.DeclaringType.IsGenericType ? method.DeclaringType.GetGenericArguments() : null;
                Type[] methodArgs = method.IsGenericMethod ? method.GetGenericArguments() : null;
                return method.Module.ResolveField(token, typeArgs, methodArgs);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static int OperandSize(OpCode op, byte[] il, int pos)
        {
            switch (op.OperandType)
            {
                case OperandType.InlineNone:
                    return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar:
                    return 1;
                case OperandType.InlineVar:
                    return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR:
                    return 8;
                case OperandType.InlineSwitch:
                    return 4 + 4 * BitConverter.ToInt32(il, pos);
                default:
                    return 4;
            }
        }
    }
}
