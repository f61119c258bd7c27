// Stand-in for the FFImageLoading transformations: each one names itself by a key built from its
// parameters. It is not the real library and changes no pixels.
using System.Globalization;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    using FFImageLoading.Work;

    public class BlurredTransformation : ITransformation
    {
        private readonly double _radius;

        public BlurredTransformation(double radius)
        {
            _radius = radius;
        }

        public string Key => "BlurredTransformation,radius=" + _radius.ToString(CultureInfo.InvariantCulture);
    }

    public class CircleTransformation : ITransformation
    {
        public string Key => "CircleTransformation";
    }
}
