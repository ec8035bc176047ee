// Stand-in for MathNet.Filtering's windows (not served by NuGet here): each window hands on to
// MathNet.Numerics.Window for its coefficients.
namespace MathNet.Filtering.Windowing
{
    public abstract class Window
    {
        /// <summary>The window's coefficients for a filter of the given number of taps.</summary>
        public abstract double[] Evaluate(int width);
    }

    public class BartlettHannWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.BartlettHann(width); }
    public class BartlettWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Bartlett(width); }
    public class BlackmanHarrisWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.BlackmanHarris(width); }
    public class BlackmanNuttallWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.BlackmanNuttall(width); }
    public class BlackmanWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Blackman(width); }
    public class CosineWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Cosine(width); }
    public class FlatTopWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.FlatTop(width); }
    public class HammingWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Hamming(width); }
    public class HannWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Hann(width); }
    public class LanczosWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Lanczos(width); }
    public class NuttallWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Nuttall(width); }
    public class RectangularWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Dirichlet(width); }
    public class TriangularWindow : Window { public override double[] Evaluate(int width) => Numerics.Window.Triangular(width); }

    public class GaussWindow : Window
    {
        private readonly double sigma;

        public GaussWindow(double sigma)
        {
            this.sigma = sigma;
        }

        public override double[] Evaluate(int width) => Numerics.Window.Gauss(width, sigma);
    }
}
