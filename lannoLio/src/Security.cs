using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Threading;

namespace lannoLio
{
  public static class Hashes
  {
    static MD5 Hasher = MD5.Create();

    public static string MD5_File( string filename )
    {
      Stream fs = null;
      byte[] Hash;
      while( true )
        try
        {
          using( fs = File.Open( filename, FileMode.Open, FileAccess.Read, FileShare.Read ) )
            lock( Hasher )
              Hash = Hasher.ComputeHash( fs );
          break;
        }
        catch( IOException ) when( File.Exists( filename ) )
        {
          // A file that is still being written is tried again.
          Thread.Sleep( 50 );
          continue;
        }
      return BitConverter.ToString( Hash ).Replace( "-", "" ).ToUpper( Thread.CurrentThread.CurrentCulture );
    }
  }

  public static class Security
  {
    public static bool IsAuthorisedUser( string Seed, string StringToCheck )
    {
      try
      {
        string Check_str = "";
        switch( Seed[ 1 ] )
        {
          case 'A':
          case 'E':
          case 'I':
          case 'O':
          case 'U':
          case 'Y':
            Check_str = ( DateTime.Now.Day * 2 ).ToString();
            break;
          default:
            Check_str = ( DateTime.Now.Day * 3 ).ToString();
            break;
        }
        int checksum = int.Parse( Seed[ 0 ].ToString() ) + int.Parse( Seed[ 3 ].ToString() ) 
                       + int.Parse( Seed[ 4 ].ToString() ) + int.Parse( Seed[ 5 ].ToString() );
        if( checksum < 10 )
          Check_str += checksum.ToString();
        else
          Check_str += ( checksum % 10 ).ToString() + ( checksum / 10 ).ToString();
        Check_str += Convert.ToChar( Seed[ 1 ] + 1 );
        if( Check_str.Equals( StringToCheck ) )
          return true;
        return false;
      }
      catch
      {
      }
      return false;
    }

    //..............Encrytion/De--cryption..............

    public static string EncryptStr( string sText, string sKey )
    {
      //The DES crypto Services require an 8 byte key. So the key is cut to 8 chars if too long.
      if (sKey == null || sKey.Length < 8)
        return "";

      //This is the vector to be used for the algorithm in an array of bytes.
      byte[] IV = { 0x90, 0x11, 0x03, 0x34, 0x24, 0x63, 0x12, 0x04 };
      // Convert byte in to 8 bytes from end of Password
      byte[] bKey = Encoding.UTF8.GetBytes(sKey.Substring(sKey.Length - 8));
      //The data is needed in an array of bytes.
      byte[] InputByteArray = Encoding.UTF8.GetBytes(sText);

      System.Security.Cryptography.DESCryptoServiceProvider objDES = new System.Security.Cryptography.DESCryptoServiceProvider();
      MemoryStream ms = new MemoryStream();
      CryptoStream cs = new CryptoStream(ms, objDES.CreateEncryptor(bKey, IV), CryptoStreamMode.Write);
      cs.Write(InputByteArray, 0, InputByteArray.Length);
      cs.FlushFinalBlock();

      return System.Convert.ToBase64String(ms.ToArray());
    }//encryptStr

    public static string DecryptStr( string sText, string sKey )
    {
      //The DES crypto Services require an 8 byte key. So the key is cut to 8 chars if too long.
      if( sKey == null || sKey.Length < 8 || string.IsNullOrEmpty(sText) )
        return "";

      //This is the vector to be used for the algorithm in an array of bytes.
      byte[] IV = { 0x90, 0x11, 0x03, 0x34, 0x24, 0x63, 0x12, 0x04 };
      // Convert byte in to 8 bytes from end of Password
      byte[] bKey = Encoding.UTF8.GetBytes( sKey.Substring( sKey.Length - 8 ) );
      //The data is needed in an array of bytes.
      //After decription the bytes will be retrieved as strings
      byte[] InputByteArray = Convert.FromBase64String(sText);

      DESCryptoServiceProvider objDES = new DESCryptoServiceProvider();
      MemoryStream ms = new MemoryStream();
      CryptoStream cs = new CryptoStream( ms, objDES.CreateDecryptor( bKey, IV ), CryptoStreamMode.Write );
      cs.Write( InputByteArray, 0, InputByteArray.Length );
      cs.FlushFinalBlock();
      cs.Dispose();

      return Encoding.UTF8.GetString( ms.ToArray() );
    }//decryptStr
  }
}
