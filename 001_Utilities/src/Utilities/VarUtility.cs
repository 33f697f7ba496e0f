/*
 * Creates double arrays filled with -1e+20 as an "unused" marker, and tests whether an array has
 * any other value. Exact equality works because the marker is stored unchanged. For example,
 * NewDoubleArray(3) gives three markers and reports unused until one element is set, such as to
 * 0.5.
 */
namespace Utilities
{
    public static class VarUtility
    {
        #region [ Var Define ]
        /// <summary>
        /// Var定義を行う
        /// </summary>
        /// <param name="var"></param>
        /// <param name="nCount"></param>
        public static void NewDoubleArray(ref double[] var, int nCount)
        {
            // A count of zero gives an empty array. A negative count throws OverflowException.
            var = new double[nCount];
            for (int i=0;i<nCount;i++)
            {
                var[i] = -1e+20;
            }
        }

        /// <summary>
        /// Var定義を行う
        /// </summary>
        /// <param name="nCount"></param>
        /// <returns></returns>
        public static double[] NewDoubleArray(int nCount)
        {
            double[] var = null;
            VarUtility.NewDoubleArray(ref var,nCount);
            return var;
        }

        /// <summary>
        /// 使われるか判断する
        /// </summary>
        /// <param name="var"></param>
        /// <returns></returns>
        public static bool isDoubleArrayUsed(double[] var)
        {
            bool ret = false;
            // A null or empty array counts as unused. NaN differs from the marker, so it counts as
            // used.
            if (null != var)
            {
                for (int i = 0; i < var.Length; i++)
                {
                    if (var[i] != -1e+20)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }
            #endregion
    }
}
