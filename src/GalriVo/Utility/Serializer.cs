/*
 * Converts objects to protobuf bytes and back through protobuf-net, using in-memory streams.
 */
using System;
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace GalriVo.Utility
{
    public class Serializer
    {
        public static byte[] Serialize<T>(T instance)
        {
            MemoryStream stream = new MemoryStream();
            ProtoBuf.Serializer.Serialize(stream, instance);
            return stream.ToArray();
        }

        /// <summary>
        /// Every exception, including one from a null content array, is caught. Its message goes to
        /// errorCallback when one is given, or to a Unity warning otherwise, and default(T) is
        /// returned, so for reference types a null result signals failure.
        /// </summary>
        public static T Deserialize<T>(byte[] content, Action<string> errorCallback = null)
        {
            try
            {
                MemoryStream stream = new MemoryStream(content);
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
            catch(Exception e)
            {
                if (errorCallback != null)
                    errorCallback(e.Message);
                else
                    Debug.LogWarning(string.Format("Unable to deserialize {0} : {1}", typeof(T).ToString(), e.Message));
            }
            return default(T);
        }
    }
}
