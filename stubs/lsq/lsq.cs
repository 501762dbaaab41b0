// A small stand-in for the old 1-based numerical routines that FmMeasAP.bcl calls
// (lq, bidiagonal, bdsvd), written from that caller. All arrays are 1-based (index 0 unused)
// and are allocated here. Householder reflections H = I - tau*v*v' with v[1] = 1 are stored
// packed: the rest of v goes into the part of the matrix that the reflection zeroed.
using System;

namespace MIROTRO
{
	public static class lq
	{
		/// <summary>
		/// A = L*Q for m <= n. Row i is reflected by H(i) from the right over columns i..n.
		/// Afterwards a[i,j], j <= i, holds L, a[i,i+1..n] holds v(i) and tau[i] its tau,
		/// so that Q = H(k)*...*H(1), k = min(m,n).
		/// </summary>
		public static void lqdecomposition(ref double[,] a, int m, int n, ref double[] tau)
		{
			int k = Math.Min(m, n);
			double[] v = new double[n + 1];
			tau = new double[k + 1];
			for (int i = 1; i <= k; i++)
			{
				for (int j = i; j <= n; j++) v[j - i + 1] = a[i, j];
				double beta;
				tau[i] = house(v, n - i + 1, out beta);
				applyh(a, i + 1, m, i, n, v, tau[i], true);
				a[i, i] = beta;
				for (int j = i + 1; j <= n; j++) a[i, j] = v[j - i + 1];
			}
		}

		/// <summary>q = the first qrows rows of Q (qrows x n).</summary>
		public static void unpackqfromlq(ref double[,] a, int m, int n, ref double[] tau, int qrows, ref double[,] q)
		{
			int k = Math.Min(m, n);
			double[] v = new double[n + 1];
			q = new double[qrows + 1, n + 1];
			for (int i = 1; i <= qrows; i++) q[i, i] = 1;
			for (int i = k; i >= 1; i--)
			{
				v[1] = 1;
				for (int j = i + 1; j <= n; j++) v[j - i + 1] = a[i, j];
				applyh(q, 1, qrows, i, n, v, tau[i], true);
			}
		}

		// Turns x[1..len] into a reflector that maps x to beta*e1: on return x[1] = 1, x[2..len]
		// holds the rest of v, and the result is tau (0 when x is already a multiple of e1).
		internal static double house(double[] x, int len, out double beta)
		{
			double alpha = x[1];
			double s = 0;
			for (int i = 2; i <= len; i++) s += x[i] * x[i];
			x[1] = 1;
			if (s == 0)
			{
				beta = alpha;
				return 0;
			}
			beta = Math.Sqrt(alpha * alpha + s);
			if (alpha > 0) beta = -beta;
			for (int i = 2; i <= len; i++) x[i] = x[i] / (alpha - beta);
			return (beta - alpha) / beta;
		}

		// a[r1..r2, c1..c2] := H*a (right = false, v runs over the rows) or a*H (right = true,
		// v runs over the columns).
		internal static void applyh(double[,] a, int r1, int r2, int c1, int c2, double[] v, double tau, bool right)
		{
			if (tau == 0) return;
			if (right)
			{
				for (int i = r1; i <= r2; i++)
				{
					double s = 0;
					for (int j = c1; j <= c2; j++) s += a[i, j] * v[j - c1 + 1];
					s *= tau;
					for (int j = c1; j <= c2; j++) a[i, j] -= s * v[j - c1 + 1];
				}
			}
			else
			{
				for (int j = c1; j <= c2; j++)
				{
					double s = 0;
					for (int i = r1; i <= r2; i++) s += a[i, j] * v[i - r1 + 1];
					s *= tau;
					for (int i = r1; i <= r2; i++) a[i, j] -= s * v[i - r1 + 1];
				}
			}
		}
	}

	public static class bidiagonal
	{
		/// <summary>
		/// A = Q*B*P' for m >= n, B upper bidiagonal. Q = H(1)*...*H(n): H(k) acts on rows k..m,
		/// its v is stored in a[k+1..m,k]. P = G(1)*...*G(n-1): G(k) acts on columns k+1..n,
		/// its v is stored in a[k,k+2..n]. The diagonal and super-diagonal of B stay in a.
		/// </summary>
		public static void tobidiagonal(ref double[,] a, int m, int n, ref double[] tauq, ref double[] taup)
		{
			double[] v = new double[Math.Max(m, n) + 1];
			double beta;
			tauq = new double[n + 1];
			taup = new double[n + 1];
			for (int k = 1; k <= n; k++)
			{
				for (int i = k; i <= m; i++) v[i - k + 1] = a[i, k];
				tauq[k] = lq.house(v, m - k + 1, out beta);
				lq.applyh(a, k, m, k + 1, n, v, tauq[k], false);
				a[k, k] = beta;
				for (int i = k + 1; i <= m; i++) a[i, k] = v[i - k + 1];
				if (k == n) break;
				for (int j = k + 1; j <= n; j++) v[j - k] = a[k, j];
				taup[k] = lq.house(v, n - k, out beta);
				lq.applyh(a, k + 1, m, k + 1, n, v, taup[k], true);
				a[k, k + 1] = beta;
				for (int j = k + 2; j <= n; j++) a[k, j] = v[j - k];
			}
		}

		/// <summary>
		/// z := z*Q, z*Q', Q*z or Q'*z (Q is m x m; z is zrows x m when multiplied from the
		/// right, m x zcols from the left).
		/// </summary>
		public static void multiplybyqfrombidiagonal(ref double[,] qp, int m, int n, ref double[] tauq, ref double[,] z, int zrows, int zcols, bool fromtheright, bool dotranspose)
		{
			double[] v = new double[m + 1];
			// z*Q and Q'*z apply H(1) first; z*Q' and Q*z apply H(n) first.
			bool up = fromtheright != dotranspose;
			for (int s = 1; s <= n; s++)
			{
				int k = up ? s : n + 1 - s;
				v[1] = 1;
				for (int i = k + 1; i <= m; i++) v[i - k + 1] = qp[i, k];
				if (fromtheright) lq.applyh(z, 1, zrows, k, m, v, tauq[k], true);
				else lq.applyh(z, k, m, 1, zcols, v, tauq[k], false);
			}
		}

		/// <summary>pt = the first ptrows rows of P' (ptrows x n).</summary>
		public static void unpackptfrombidiagonal(ref double[,] qp, int m, int n, ref double[] taup, int ptrows, ref double[,] pt)
		{
			double[] v = new double[n + 1];
			pt = new double[ptrows + 1, n + 1];
			for (int i = 1; i <= ptrows; i++) pt[i, i] = 1;
			// P' = G(n-1)*...*G(1), so the rows of the identity get G(n-1) first.
			for (int k = n - 1; k >= 1; k--)
			{
				v[1] = 1;
				for (int j = k + 2; j <= n; j++) v[j - k] = qp[k, j];
				lq.applyh(pt, 1, ptrows, k + 1, n, v, taup[k], true);
			}
		}

		/// <summary>d[1..n] = diagonal of B, e[1..n-1] = super-diagonal (B is upper, m >= n).</summary>
		public static void unpackdiagonalsfrombidiagonal(ref double[,] b, int m, int n, ref bool isupper, ref double[] d, ref double[] e)
		{
			isupper = true;
			d = new double[n + 1];
			e = new double[n + 1];
			for (int i = 1; i <= n; i++) d[i] = b[i, i];
			for (int i = 1; i < n; i++) e[i] = b[i, i + 1];
		}
	}

	public static class bdsvd
	{
		/// <summary>
		/// SVD B = U*S*V' of the n x n bidiagonal matrix (d, e), by one-sided Jacobi rotations on
		/// the columns of B. d gets the singular values in descending order, u := u*U (nru rows),
		/// c := U'*c (ncc columns), vt := V'*vt (ncvt columns). fracacc is not used. Returns
		/// false only if the rotations do not settle.
		/// </summary>
		public static bool bidiagonalsvddecomposition(ref double[] d, double[] e, int n, bool isupper, bool fracacc, ref double[,] u, int nru, ref double[,] c, int ncc, ref double[,] vt, int ncvt)
		{
			double[,] w = new double[n + 1, n + 1];
			double[,] v = new double[n + 1, n + 1];
			// Work on B scaled to largest entry 1, so that squares neither overflow nor underflow.
			double sc = 0;
			for (int i = 1; i <= n; i++)
			{
				sc = Math.Max(sc, Math.Abs(d[i]));
				if (i < n) sc = Math.Max(sc, Math.Abs(e[i]));
			}
			if (sc == 0) sc = 1;
			for (int i = 1; i <= n; i++)
			{
				w[i, i] = d[i] / sc;
				v[i, i] = 1;
				if (i < n)
				{
					if (isupper) w[i, i + 1] = e[i] / sc;
					else w[i + 1, i] = e[i] / sc;
				}
			}
			// Rotate pairs of columns of w (and v alike) until all columns are orthogonal; then
			// w = U*S and B*v = w.
			bool done = false;
			for (int sweep = 0; sweep < 100 && !done; sweep++)
			{
				done = true;
				for (int p = 1; p < n; p++)
				{
					for (int q = p + 1; q <= n; q++)
					{
						double al = 0, be = 0, ga = 0;
						for (int i = 1; i <= n; i++)
						{
							al += w[i, p] * w[i, p];
							be += w[i, q] * w[i, q];
							ga += w[i, p] * w[i, q];
						}
						// A column this small is taken as zero; U is completed for it below.
						if (al < 1e-280) zero(w, n, p);
						if (be < 1e-280) zero(w, n, q);
						if (al < 1e-280 || be < 1e-280 || Math.Abs(ga) <= 1e-15 * Math.Sqrt(al) * Math.Sqrt(be)) continue;
						done = false;
						double zeta = (be - al) / (2 * ga);
						double t = 1 / (Math.Abs(zeta) + Math.Sqrt(1 + zeta * zeta));
						if (zeta < 0) t = -t;
						double cs = 1 / Math.Sqrt(1 + t * t);
						double sn = cs * t;
						rot(w, n, p, q, cs, sn);
						rot(v, n, p, q, cs, sn);
					}
				}
			}
			if (!done) return false;
			// Column norms are the singular values; order the columns by them, descending.
			double[] sg = new double[n + 1];
			int[] ord = new int[n + 1];
			for (int j = 1; j <= n; j++)
			{
				double s = 0;
				for (int i = 1; i <= n; i++) s += w[i, j] * w[i, j];
				sg[j] = Math.Sqrt(s);
				ord[j] = j;
			}
			for (int j = 2; j <= n; j++)
			{
				for (int k = j; k > 1 && sg[ord[k]] > sg[ord[k - 1]]; k--)
				{
					int o = ord[k]; ord[k] = ord[k - 1]; ord[k - 1] = o;
				}
			}
			double[,] uu = new double[n + 1, n + 1];
			double[,] vv = new double[n + 1, n + 1];
			for (int j = 1; j <= n; j++)
			{
				int o = ord[j];
				d[j] = sg[o] * sc;
				for (int i = 1; i <= n; i++) vv[i, j] = v[i, o];
				if (sg[o] > 0)
				{
					for (int i = 1; i <= n; i++) uu[i, j] = w[i, o] / sg[o];
					continue;
				}
				// A zero column: complete U with a unit vector orthogonal to the columns before it
				// (Gram-Schmidt twice on the first e(k) that keeps enough length).
				for (int k = 1; k <= n; k++)
				{
					for (int i = 1; i <= n; i++) uu[i, j] = (i == k) ? 1 : 0;
					for (int pass = 0; pass < 2; pass++)
					{
						for (int l = 1; l < j; l++)
						{
							double s = 0;
							for (int i = 1; i <= n; i++) s += uu[i, l] * uu[i, j];
							for (int i = 1; i <= n; i++) uu[i, j] -= s * uu[i, l];
						}
					}
					double nr = 0;
					for (int i = 1; i <= n; i++) nr += uu[i, j] * uu[i, j];
					nr = Math.Sqrt(nr);
					if (nr < 0.5 / Math.Sqrt(n)) continue;
					for (int i = 1; i <= n; i++) uu[i, j] /= nr;
					break;
				}
			}
			// u := u*U, c := U'*c, vt := V'*vt.
			double[] tmp = new double[n + 1];
			for (int r = 1; r <= nru; r++)
			{
				for (int j = 1; j <= n; j++)
				{
					tmp[j] = 0;
					for (int i = 1; i <= n; i++) tmp[j] += u[r, i] * uu[i, j];
				}
				for (int j = 1; j <= n; j++) u[r, j] = tmp[j];
			}
			for (int col = 1; col <= ncc; col++)
			{
				for (int j = 1; j <= n; j++)
				{
					tmp[j] = 0;
					for (int i = 1; i <= n; i++) tmp[j] += uu[i, j] * c[i, col];
				}
				for (int j = 1; j <= n; j++) c[j, col] = tmp[j];
			}
			for (int col = 1; col <= ncvt; col++)
			{
				for (int j = 1; j <= n; j++)
				{
					tmp[j] = 0;
					for (int i = 1; i <= n; i++) tmp[j] += vv[i, j] * vt[i, col];
				}
				for (int j = 1; j <= n; j++) vt[j, col] = tmp[j];
			}
			return true;
		}

		static void zero(double[,] a, int n, int p)
		{
			for (int i = 1; i <= n; i++) a[i, p] = 0;
		}

		// Columns p, q of a := (cs*p - sn*q, sn*p + cs*q).
		static void rot(double[,] a, int n, int p, int q, double cs, double sn)
		{
			for (int i = 1; i <= n; i++)
			{
				double x = a[i, p];
				double y = a[i, q];
				a[i, p] = cs * x - sn * y;
				a[i, q] = sn * x + cs * y;
			}
		}
	}
}
