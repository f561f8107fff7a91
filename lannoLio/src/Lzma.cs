/*
 * Compresses and decompresses data with the SevenZip LZMA encoder and decoder. The output is the
 * encoder's property bytes, then the uncompressed length as 8 little-endian bytes, then the
 * compressed data. Each compress method lines up a fixed list of property IDs with a values array
 * by position. On OutOfMemoryException it retries with a smaller dictionary exponent.
 * DecompressFile reads the same header back to set up the decoder and its output length.
 * LZMA_Progressbar receives byte counts from the coder and keeps the latest pair for callers to
 * read.
 */
using System;
using System.IO;
using SevenZip;
using SevenZip.Compression.LZMA;

namespace lannoLio
{
    public static class FileCompression
    {
        /// <summary>
        /// dictionary is an exponent, not a byte count: 23 gives 1 &lt;&lt; 23 = 8388608 bytes.
        /// InFile must be seekable, because every attempt resets Position and reads Length.
        /// </summary>
        public static void CompressStream(Stream InFile, string OutFile, int dictionary, int posStateBits, int litContextBits, int litPosBits, int algorithm, int numFastBytes, string mf, LZMA_Progressbar LZMAP)
        {
            var eos = false;

            // SetCoderProperties pairs each ID with the value at the same index in properties, so
            // both arrays must keep the same order.
            var coders = new[]
            {
		CoderPropID.DictionarySize, 
		CoderPropID.PosStateBits, 
		CoderPropID.LitContextBits, 
		CoderPropID.LitPosBits, 
		CoderPropID.Algorithm,  
		CoderPropID.NumFastBytes,
		CoderPropID.MatchFinder, 
		CoderPropID.EndMarker
	    };
            // eos is false, so no end marker is written, and the decoder stops on the stored
            // length instead.
            var properties = new object[]
            {
		1 << dictionary,
		posStateBits,
		litContextBits,
		litPosBits,
		algorithm,
		numFastBytes,
		mf,
		eos
	    };

            FileStream fi = null;
            // Each retry lowers the exponent by one, halving the dictionary: 23 is tried first,
            // then 22, and so on down to 0.
            for (int i = dictionary; i >= 0; i--)
            {
                try
                {
                    // Rewinding makes a retry read the input from its start rather than from where
                    // the failed attempt stopped.
                    InFile.Position = 0;       

                    if (System.IO.File.Exists(OutFile))
                        System.IO.File.Delete(OutFile);

                    fi = new FileStream(OutFile, FileMode.Create, FileAccess.Write);

                    properties[0] = 1 << i;

                    var encoder = new Encoder();
                    encoder.SetCoderProperties(coders, properties);
                    encoder.WriteCoderProperties(fi);
                    long fileSize = InFile.Length;
                    // The low byte goes first. A length of 300 (0x12C) is written as 2C 01 00 00
                    // 00 00 00 00.
                    for (int index = 0; index < 8; index++)
                        fi.WriteByte((byte)(fileSize >> (8 * index)));

                    // Passing -1 for both sizes tells the encoder the sizes are unknown, so it
                    // reads until the input ends.
                    encoder.Code(InFile, fi, -1, -1, LZMAP);
                    fi.Flush();
                    fi.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Closing releases the output file so the next attempt can delete and recreate
                    // it.
                    fi.Close();
                    continue;
                }
                catch
                {
                    if (fi != null)
                        fi.Close();
                    throw;
                }

                // This is reached only after an attempt finishes without an exception, and it ends
                // the retries.
                break;

            }
        }

        public static void CompressFile(string InFile, string OutFile, int dictionary, int posStateBits, int litContextBits, int litPosBits, int algorithm, int numFastBytes, string mf, LZMA_Progressbar LZMAP)
        {
            var eos = false;
            var coders = new[]
            {
		CoderPropID.DictionarySize, 
		CoderPropID.PosStateBits, 
		CoderPropID.LitContextBits, 
		CoderPropID.LitPosBits, 
		CoderPropID.Algorithm,  
		CoderPropID.NumFastBytes,
		CoderPropID.MatchFinder, 
		CoderPropID.EndMarker
	    };
            var properties = new object[]
            {
		1 << dictionary,
		posStateBits,
		litContextBits,
		litPosBits,
		algorithm,
		numFastBytes,
		mf,
		eos
	    };

            FileStream fi = null, fo = null;
            try
            {
                // Both files are reopened on each attempt, so the input always starts at offset
                // zero. This loop stops at exponent 1.
                for (int i = dictionary; i > 0; i--)
                {
                    try
                    {
                        if (System.IO.File.Exists(OutFile))
                            System.IO.File.Delete(OutFile);
                        fi = new FileStream(InFile, FileMode.Open, FileAccess.Read);
                        fo = new FileStream(OutFile, FileMode.Create, FileAccess.Write);
                        properties[0] = 1 << i;

                        var encoder = new Encoder();
                        encoder.SetCoderProperties(coders, properties);
                        encoder.WriteCoderProperties(fo);
                        long fileSize = fi.Length;
                        for (int index = 0; index < 8; index++)
                            fo.WriteByte((byte)(fileSize >> (8 * index)));

                        encoder.Code(fi, fo, -1, -1, LZMAP);
                        // The break still runs the finally block below, which closes both streams.
                        break;
                    }
                    catch (OutOfMemoryException) { }
                    finally
                    {
                        // CanRead and CanWrite are false once a FileStream is closed. The checks
                        // keep the outer finally from flushing a stream that is already closed,
                        // which would throw.
                        if(fi != null && fi.CanRead) 
                            fi.Close();
                        if(fo != null && fo.CanWrite)
                        {
                            fo.Flush();
                            fo.Close();
                        }
                    }
                }
            }
            finally
            {
                if (fi != null && fi.CanRead)
                    fi.Close();
                if (fo != null && fo.CanWrite)
                {
                    fo.Flush();
                    fo.Close();
                }
            }
        }

        /// <summary>
        /// Properties must follow the order of coders, with element 0 holding the dictionary
        /// exponent. That element is overwritten with the byte size, so afterwards the caller's
        /// array holds the size last tried.
        /// </summary>
        public static void CompressFile(string InFile, string OutFile, object[] Properties, LZMA_Progressbar LZMAP)
        {
            var coders = new[]
            {
		CoderPropID.DictionarySize, 
		CoderPropID.PosStateBits, 
		CoderPropID.LitContextBits, 
		CoderPropID.LitPosBits, 
		CoderPropID.Algorithm,  
		CoderPropID.NumFastBytes,
		CoderPropID.MatchFinder, 
		CoderPropID.EndMarker
	    };

            // The retries stop at exponent 8, a 256-byte dictionary.
            for (int i = (int)Properties[0]; i >= 8; i--)
            {
                try
                {
                    if (System.IO.File.Exists(OutFile))
                        System.IO.File.Delete(OutFile);

                    // The using blocks dispose both streams even when encoding throws, so a retry
                    // can delete and reopen the files.
                    using (var fi = new FileStream(InFile, FileMode.Open, FileAccess.Read))
                    {
                        using (var fo = new FileStream(OutFile, FileMode.Create, FileAccess.Write))
                        {
                            Properties[0] = 1 << i;

                            var encoder = new Encoder();
                            encoder.SetCoderProperties(coders, Properties);
                            encoder.WriteCoderProperties(fo);
                            long fileSize = fi.Length;
                            for (int index = 0; index < 8; index++)
                                fo.WriteByte((byte)(fileSize >> (8 * index)));

                            encoder.Code(fi, fo, -1, -1, LZMAP);
                            fo.Close();
                        }
                        fi.Close();
                    }

                    break;

                }
                catch (OutOfMemoryException) { }
            }
        }

        public static void CompressFile(string InFile, string OutFile)
        {
            // Uses exponent 23 (an 8 MiB dictionary), pb 2, lc 3, lp 0, algorithm 1, 128 fast
            // bytes, the bt4 match finder, and no progress object.
            CompressFile(InFile, OutFile, 23, 2, 3, 0, 1, 128, "bt4", null);
        }

        public static void DecompressFile(string InFile, string OutFile, LZMA_Progressbar LZMAP)
        {
            using (var fi = new FileStream(InFile, FileMode.Open, FileAccess.Read))
            {
                using (var fo = new FileStream(OutFile, FileMode.Create, FileAccess.Write))
                {
                    var properties = new byte[5];
                    // These are the 5 property bytes written by WriteCoderProperties in the
                    // compress methods.
                    if (fi.Read(properties, 0, 5) != 5)
                        throw (new Exception("input .lzma is too short"));
                    var decoder = new Decoder();
                    decoder.SetDecoderProperties(properties);
                    long outSize = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        int num = fi.ReadByte();
                        if (num < 0)
                            throw (new Exception("Can't Read 1"));
                        // Rebuilds the length from its little-endian bytes, in the same order the
                        // compress methods wrote them.
                        outSize |= ((long)(byte)num) << (8 * i);
                    }
                    // Everything after the 13-byte header is compressed data.
                    long compressedSize = fi.Length - fi.Position;

                    decoder.Code(fi, fo, compressedSize, outSize, LZMAP);
                    fo.Flush();
                    fo.Close();
                }
                fi.Close();
            }
        }
    }

    /// <summary>
    /// The coder calls SetProgress during Code. Each call replaces the counts rather than adding to
    /// them, so InBytes and OutBytes hold the latest totals.
    /// </summary>
    public class LZMA_Progressbar : ICodeProgress
    {
        long iInBytes = 0;
        long iOutBytes = 0;

        public long InBytes { get { return iInBytes; } }
        public long OutBytes { get { return iOutBytes; } }

        public void SetProgress(long In, long Out)
        {
            iInBytes = In;
            iOutBytes = Out;
        }
    }
}
