// Stand-in for the LZMA SDK's SevenZip types, which no served package holds. Only the members
// that lannoLio's FileCompression calls are here; the compression itself is handed on to
// SharpCompress's LzmaStream.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    public enum CoderPropID
    {
        DictionarySize,
        PosStateBits,
        LitContextBits,
        LitPosBits,
        Algorithm,
        NumFastBytes,
        MatchFinder,
        EndMarker
    }

    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}

namespace SevenZip.Compression.LZMA
{
    internal static class Pump
    {
        // Copies from one stream to the other and reports the bytes read and written so far.
        public static void Copy(Stream From, Stream To, Stream Written, long Limit, ICodeProgress Progress)
        {
            byte[] Buffer = new byte[1 << 16];
            long Done = 0, Start = Written.CanSeek ? Written.Position : 0;
            int Read;
            while ((Limit < 0 || Done < Limit)
                   && (Read = From.Read(Buffer, 0, Limit < 0 ? Buffer.Length : (int)Math.Min(Buffer.Length, Limit - Done))) > 0)
            {
                To.Write(Buffer, 0, Read);
                Done += Read;
                if (Progress != null)
                    Progress.SetProgress(Done, Written.CanSeek ? Written.Position - Start : -1);
            }
        }
    }

    public class Encoder
    {
        private int DictionarySize = 1 << 23, NumFastBytes = 32;
        private bool EndMarker;
        private byte[] Properties;

        public void SetCoderProperties(CoderPropID[] propIDs, object[] properties)
        {
            for (int i = 0; i < propIDs.Length; i++)
            {
                // Only these three IDs take effect here and the rest are ignored, unlike the LZMA
                // SDK encoder, which applies them and throws on an unknown one.
                if (propIDs[i] == CoderPropID.DictionarySize)
                    DictionarySize = (int)properties[i];
                else if (propIDs[i] == CoderPropID.NumFastBytes)
                    NumFastBytes = (int)properties[i];
                else if (propIDs[i] == CoderPropID.EndMarker)
                    EndMarker = (bool)properties[i];
            }
            // The 5 property bytes are those the encoder will really use.
            using (LzmaStream Probe = new LzmaStream(new LzmaEncoderProperties(EndMarker, DictionarySize, NumFastBytes), false, new MemoryStream()))
                Properties = Probe.Properties;
        }

        public void WriteCoderProperties(Stream outStream)
        {
            outStream.Write(Properties, 0, Properties.Length);
        }

        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            LzmaStream Packer = new LzmaStream(new LzmaEncoderProperties(EndMarker, DictionarySize, NumFastBytes), false, outStream);
            Pump.Copy(inStream, Packer, outStream, inSize, progress);
            Packer.Close();
        }
    }

    public class Decoder
    {
        private byte[] Properties;

        public void SetDecoderProperties(byte[] properties)
        {
            Properties = properties;
        }

        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (LzmaStream Unpacker = new LzmaStream(Properties, inStream, inSize, outSize))
                Pump.Copy(Unpacker, outStream, outStream, outSize, progress);
        }
    }
}
