/*
 * Calibration math helpers: a three-point quadratic interpolator and a routine that finds
 * polynomial coefficients passing exactly through sampled points by solving a MathNet dense linear
 * system.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;
using MathNet.Numerics.LinearAlgebra;
using FenvoVel;
using static FenvoVel.PubData;

namespace VLink
{
    public partial class VLink : XtraForm, IMessageFilter
    {
        /// <summary>
        /// Lagrange quadratic through three points. For example, (0,0), (1,1), (2,4) at x=3 gives
        /// v0=0, v1=-3, v2=12 and y=9. Equal x values divide by zero, giving infinity or NaN.
        /// </summary>
        private double _calibParabInterp(double x0, double y0, double x1, double y1, double x2, double y2, double x)
        {
            double y;
            double v0 = ((x - x1) * (x - x2) * y0) / ((x0 - x1) * (x0 - x2));
            double v1 = ((x - x0) * (x - x2) * y1) / ((x1 - x0) * (x1 - x2));
            double v2 = ((x - x0) * (x - x1) * y2) / ((x2 - x0) * (x2 - x1));
            y = v0 + v1 + v2;
            return y;
        }

        /// <summary>
        /// Each count is divided by 2^23 and raised to the powers 0..pNum-1, forming a Vandermonde
        /// system. Its solution is returned constant term first, so press[i] = Σ c_k·val^k. Both
        /// pads and press need at least pNum entries.
        /// </summary>
        private float[] Calc_Coeff(int pNum, int[] pads, float[] press)
        {
            double[,] A = new double[pNum, pNum];
            double[,] b = new double[pNum, 1];
            float[] retCof = new float[pNum];
            double val;
            int idx = 0;
            while (idx < pNum)
            {
                val = pads[idx] / 8388608.0;
                b[idx, 0] = press[idx];
                for (int i = 0; i < pNum; i++)
                {
                    A[idx, i] = Math.Pow(val, i);
                }
                idx++;
            }
            var MA = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(A);
            var Mb = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.DenseOfArray(b);
            var x = MA.Solve(Mb);
            idx = 0;
            while (idx < pNum)
            {
                retCof[idx] = (float)x[idx, 0];
                idx++;
            }
            return retCof;
        }
    }
}
