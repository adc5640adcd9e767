/*
 * Calls a non-public static Revit API or UI method by name through NativeMoudle and reports
 * whether the call completed.
 */
using System.Reflection;
using System;

namespace WelviVio.Public
{
    public class NativeCore
    {
        public static bool InvokeMoudle(string mName, object[] paramters, bool apiMoudle = true)
        {
            try
            {
                System.Reflection.MethodInfo Method = null;

                if (apiMoudle)
                    Method = NativeMoudle.GetAPIMoudlerMethod(mName);
                else
                    Method = NativeMoudle.GetUIMoudlerMethod(mName);

                Method.Invoke(null, paramters);


                return true;
            }
            catch (Exception)
            {
                // Any exception, including an unknown name that leaves Method null, gives false.
                return false;
            }
        }
    }
}
