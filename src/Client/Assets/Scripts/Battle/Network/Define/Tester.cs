/*
 * Overlays five single bytes on the protobuf-serialized Zip field through explicit offsets, so the
 * bytes travel as one integer. Two static helpers turn any marshalable struct into a byte array
 * and back by copying through unmanaged memory.
 */
using System;
using ProtoBuf;
using System.Runtime.InteropServices;
namespace Define
{
    [ProtoContract]
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 5)]
    public struct Tester
    {
        /// <summary>
        /// Bytes a through e start at offset 0 and share memory with Zip.
        /// </summary>
        [FieldOffset(0), ProtoMember(1)]
        public long Zip;
        [FieldOffset(0)]
        public byte a;

        [FieldOffset(1)]
        public byte b;

        [FieldOffset(2)]
        public byte c;

        [FieldOffset(3)]
        public byte d;

        [FieldOffset(4)]
        public byte e;

        public static byte[] StructToBytes(Object structObj, int size)
        {


            // The caller supplies the size. It should match Marshal.SizeOf of the object, because
            // StructureToPtr writes the full structure into this buffer.
            IntPtr bufferPtr = Marshal.AllocHGlobal(size);
            try
            {

                Marshal.StructureToPtr(structObj, bufferPtr, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(bufferPtr, bytes, 0, size);
                return bytes;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that keeps only the original
                // message. The finally block frees the buffer either way.
                throw new Exception("Error in StructToBytes ! " + ex.Message);
            }
            finally
            {
                Marshal.FreeHGlobal(bufferPtr);
            }
        }
        public static T ByteToStruct<T>(byte[] bytes)
        {
            // Too short an array yields default(T). Bytes beyond SizeOf(T) are ignored.
            int size = Marshal.SizeOf(typeof(T));
            if (size > bytes.Length)
            {
                return default(T);
            }
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(bytes, 0, ptr, size);
            T structObj = (T)Marshal.PtrToStructure(ptr, typeof(T));
            Marshal.FreeHGlobal(ptr);
            return structObj;
        }
    }
}
