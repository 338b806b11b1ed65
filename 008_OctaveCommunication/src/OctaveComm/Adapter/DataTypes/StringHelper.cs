/*
 * Converts between strings and fixed-size, NUL-padded byte buffers used by struct fields.
 */
using System;
using System.Text;

namespace Octave.Communication.OctaveComm.Adapter.DataTypes
{
   class StringHelper
   {
      /// <summary>
      /// Returns null when size is below 1 or the text is empty. Otherwise the text's ASCII bytes
      /// fill a buffer of length size, truncated or zero-padded to fit.
      /// </summary>
      public static byte[] ToByteArry(string val, int size)
      {
          if (size < 1 || val.Length < 1)
          {
              return null;
          }
          byte[] v= Encoding.ASCII.GetBytes(val);
          byte[] reslut = new byte[size];
          for (int i = 0; i < size; i++)
          {
              if (i < v.Length)
              {
                  reslut[i] = v[i];
              }
              else
              {
                  reslut[i] = 0;
              }
          }

          return reslut;

      }
      /// <summary>
      /// Decodes size bytes as UTF-8 and cuts at the first NUL: "AB" followed by two NUL bytes
      /// gives "AB", and a leading NUL gives an empty string.
      /// </summary>
      public static String ToString(byte[] val, int size)
      {
         string result = Encoding.UTF8.GetString(val, 0, size);
         int i = result.IndexOf('\0');
         if (i > 0)
         {
            result = result.Substring(0, i);
         }
         else if (i == 0)
         {
            result = "";
         }

         return result;
      }
   }
}
