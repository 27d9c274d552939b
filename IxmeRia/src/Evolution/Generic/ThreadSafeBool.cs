/*
 * Keeps a boolean as an int so several threads can read and write it atomically through
 * Interlocked, without a lock; nonzero means true.
 */
using System.Threading;

namespace IxmeRia.Evolution.Generic
{
   internal struct ThreadSafeBool
   {
      int _value;

      internal ThreadSafeBool(bool initialValue)
      {
         _value = BoolToInt(initialValue);
      }

      internal bool Value
      {
         get
         {
            // Adding zero is an atomic read that also sees the latest value written by another
            // thread.
            int val = Interlocked.Add(ref _value, 0);
            return IntToBool(val);
         }
         set
         {
            Interlocked.Exchange(ref _value, BoolToInt(value));
         }
      }

      static int BoolToInt(bool state)
      {
         if (state) return 1;
         else return 0;
      }

      static bool IntToBool(int state)
      {
         if (state != 0) return true;
         else return false;
      }
   }
}
