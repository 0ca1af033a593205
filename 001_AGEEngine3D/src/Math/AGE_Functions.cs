/*
 * Wraps System.Math calls as Single-valued helpers for rounding, ceiling, floor and absolute
 * value. It also provides an IEEE remainder that returns 0 when the divisor is zero.
 */
using System;

namespace AGE_Engine3D.Math
{
   public static class AGE_Functions
   {
      public static Single PI = 3.1415927f;
      public static Single ROUND(Single Number, Int32 Digits)
      {
         return ((Single)System.Math.Round(Number, Digits));
      }
      public static Single CEILING(Single Number)
      {
         return ((Single)System.Math.Ceiling(Number));
      }
      public static Single FLOOR(Single Number)
      {
         return ((Single)System.Math.Floor(Number));
      }
      public static Single Remainder(Single Num, Single Den)
      {
         Single Res = 0.0f;
         if (Den != 0)
         {
            // IEEERemainder rounds the quotient to the nearest integer, so Remainder(7, 4) is 7 -
            // 2*4 = -1, not 3.
            Res = ((Single)System.Math.IEEERemainder(Num, Den));
         }
         return (Res);
      }
      public static Single Abs(Single Num)
      {
         return (System.Math.Abs(Num));
      }
   }
}
