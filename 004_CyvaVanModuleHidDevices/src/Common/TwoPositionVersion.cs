namespace CyvaVan.Common
{
    /// <summary>
    /// A version of two parts, shown as "major.minor".
    /// </summary>
    public class TwoPositionVersion
    {
        private readonly byte major;
        private readonly byte minor;

        public TwoPositionVersion(byte major, byte minor)
        {
            this.major = major;
            this.minor = minor;
        }

        public override string ToString()
        {
            return $"{this.major}.{this.minor}";
        }
    }
}
