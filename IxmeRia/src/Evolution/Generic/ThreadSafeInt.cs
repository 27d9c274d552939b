/*
 * An int that is read and written only through Interlocked calls, so each access is atomic.
 */
using System.Threading;

namespace IxmeRia.Evolution.Generic
{
   internal struct ThreadSafeInt
   {
      int _value;

      internal ThreadSafeInt(int initialValue)
      {
         _value = initialValue;
      }

      internal int Value
      {
         // Adding zero atomically serves as the read.
         get { return Interlocked.Add(ref _value, 0); }
         set { Interlocked.Exchange(ref _value, value); }
      }
   }
}
