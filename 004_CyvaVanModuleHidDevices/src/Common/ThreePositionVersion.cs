/*
 * Formats three byte parts as dotted decimal text that is fixed at construction; for example (1,
 * 10, 3) prints "1.10.3".
 */
namespace CyvaVan.Common
{
    /// <summary>
    /// A version of three parts, shown as "major.minor.build".
    /// </summary>
    public class ThreePositionVersion
    {
        private readonly byte major;
        private readonly byte minor;
        private readonly byte build;

        public ThreePositionVersion(byte major, byte minor, byte build)
        {
            this.major = major;
            this.minor = minor;
            this.build = build;
        }

        public override string ToString()
        {
            return $"{this.major}.{this.minor}.{this.build}";
        }
    }
}
