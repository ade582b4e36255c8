// The SDK's send queue: NpVrmpSocketSystem fills it with framed buffers and empties it onto its socket.
using System;
using System.Collections.Generic;

namespace Valvador.Queue
{
  /// <summary>
  /// Thread-safe first-in first-out queue of send buffers.
  /// </summary>
  public class NpMessageQueue : IDisposable
  {
    private readonly object mLock = new object();
    private Queue<byte[]> mQueue = new Queue<byte[]>();

    public void Enqueue(byte[] buffer)
    {
      lock (mLock)
      {
        mQueue.Enqueue(buffer);
      }
    }

    /// <summary>
    /// Gives the oldest buffer without taking it off; false when the queue is empty.
    /// </summary>
    public bool Peek(out byte[] buffer)
    {
      lock (mLock)
      {
        buffer = (mQueue.Count > 0) ? mQueue.Peek() : null;
        return buffer != null;
      }
    }

    public byte[] Dequeue()
    {
      lock (mLock)
      {
        return mQueue.Dequeue();
      }
    }

    public void Dispose()
    {
      lock (mLock)
      {
        mQueue.Clear();
      }
    }
  }
}
