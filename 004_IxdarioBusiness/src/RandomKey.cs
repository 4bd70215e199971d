/*
 * Makes key strings of the requested length in three ways: by mixing the current tick count with a
 * Guid's bytes, by drawing from a cryptographic generator, or by putting a fixed prefix before a
 * key of the second kind. A length of 0 gives an empty string.
 */
using System;
using System.Security.Cryptography;

namespace Ixdario.Business
{
  public class RandomKey
  {
    /// <summary>
    /// Returns a string with specific lenght
    /// </summary>
    /// <param name="length">the lentgh of the key to be returned</param>
    /// <param name="guid">the guid to be used</param>
    public string GenerateKey(int length, Guid guid)
    {
      if (length < 0)
      {
        throw new ArgumentException("Lentgh must be > 0", "length");
      }

      if (guid == Guid.Empty)
      {
        throw new ArgumentException("Guid must be not empty", "guid");
      }

      byte[] time = BitConverter.GetBytes(DateTime.Now.Ticks);
      byte[] guidBytes = guid.ToByteArray();

      int curTime = 0;
      int curId = 0;
      char[] key = new char[length];
      int castError = 0;

      for (int i = 0; i < length; i++)
      {
        // The tick bytes are read once and repeat every 8 characters. For example, 0x35 XOR 0x06
        // is 0x33, the digit '3', so it is kept.
        key[i] = Convert.ToChar((byte)(time[curTime++] ^ guidBytes[curId++]));

        // IsLetterOrDigit also passes Latin-1 letters. A rejected byte makes i step back and retry
        // with the next pair of bytes, and after 101 rejections in a row the slot gets 'Z'.
        if (!Char.IsLetterOrDigit(key[i]))
        {
          i--;
          castError++;
          if (castError > 100)
          {
            i++;
            key[i] = 'Z';
            castError = 0;
          }
        }
        else
        {
          castError = 0;
        }

        if (curTime >= time.Length)
        {
          curTime = 0;
        }

        if (curId >= guidBytes.Length)
        {
          // Once all 16 Guid bytes are used, reading restarts at a random index from 0 to 14.
          curId = new Random().Next(0, 15);
        }
      }
      
      System.Text.StringBuilder stbKey = new System.Text.StringBuilder(key.Length);
      
      stbKey.Append(key);
      return stbKey.ToString();
    }

    /// <summary>
    /// Returns a string with specific lenght
    /// </summary>
    /// <param name="length">the lentgh of the key to be returned</param>
    public string GenerateKey(int length)
    {
      if (length < 0)
      {
        throw new ArgumentException("The lentgh must be > 0", "length");
      }

      RNGCryptoServiceProvider r = new RNGCryptoServiceProvider();
      byte[] buffer = new byte[1];
      char[] key = new char[length];
      for (int i = 0; i < length; i++)
      {
        //from 33 to 123 = all keyboard fill all evry possibilities
        do
        {
          // Only bytes 0–179 are kept, which is two full runs of 90, so every character is equally
          // likely.
          r.GetBytes(buffer);
        } while (buffer[0] >= 180);
        // Gives codes 33 to 122; for example, byte 95 gives 33 + 5 = 38, which is '&'.
        key[i] = (char)(33 + buffer[0] % 90);
      }
      r.Dispose();

      System.Text.StringBuilder stbKey = new System.Text.StringBuilder(key.Length);
      stbKey.Append(key);
      return stbKey.ToString();
    }


    public string GenerateKey(int length, string preSequence)
    {
      if (length < preSequence.Length)
      {
        throw new ArgumentException("The key's lentgh must be > at preSequence's length", "length");
      }

      // The prefix counts toward length, so a length of 10 with "AB" adds 8 random characters.
      string toAdd = GenerateKey(length - preSequence.Length);
      return preSequence + toAdd;
    }
  }
}
