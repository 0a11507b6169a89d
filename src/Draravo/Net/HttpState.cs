/*
 * Holds the state of one HTTP read: a byte buffer, the response and its stream, and a MemoryStream
 * to collect data. A static counter goes up in each constructor and down in the finalizer, so it
 * counts instances not yet finalized. _release closes the response and drops the buffer and
 * MemoryStream.
 */
using Draravo.Net;
using System.Net;
using System.IO;
using UnityEngine;

namespace Draravo.Net
{
    class HttpState
    {
        //通过计数器检查引用
        public static int count = 0;
        public byte[] buffer;
        /// <summary>
        /// Default buffer size; the int constructor overrides it before the buffer is allocated.
        /// </summary>
        public int bufferSize = 1024;
        public Stream stream;
        public MemoryStream ms = new MemoryStream();
        public HttpWebResponse response;
        public HttpState()
        {
            count++;
            buffer = new byte[bufferSize];
        }
        public HttpState(int bufferSize)
        {
            count++;
            this.bufferSize = bufferSize;
            buffer = new byte[bufferSize];
        }
        /// <summary>
        /// Closes the response and nulls the buffer and MemoryStream. The counter is not changed
        /// here; only the finalizer changes it.
        /// </summary>
        public void _release()
        {
            response.Close();
            buffer = null;
            ms = null;
        }
        ~HttpState()
        {
            count--;
            Debug.Log("Destructor HttpState ");
        }


    }
}
