/*
 * Wraps a 37-byte buffer that describes one RGB PRO effect. Byte 0 holds the effect type. Create
 * reads that byte to choose a subclass. Each subclass exposes typed properties at fixed offsets
 * that read and write the same Data array, so any setter changes the buffer at once and needs no
 * separate serialize step.
 */
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using System;

namespace CyvaVan.Module.Dram.RgbPro
{
    public abstract class Selector
    {
        public const int Size = 37;

        public byte[] Data { get; private set; }

        /// <summary>
        /// data[0] equal to ADVANCED_ANIMATION gives an AdvancedSelector, and any other value gives
        /// a BasicSelector. The array length is not checked against Size here.
        /// </summary>
        public static Selector Create(byte[] data)
        {
            DramRgbProEffectType type = (DramRgbProEffectType)data[0];
            if (type == DramRgbProEffectType.ADVANCED_ANIMATION)
            {
                return new AdvancedSelector(data);
            }

            return new BasicSelector(data);
        }

        protected Selector()
        {
            Data = new byte[Size];
        }

        /// <summary>
        /// The caller's array is stored as is, so later property writes change the caller's buffer.
        /// </summary>
        protected Selector(byte[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Setting EffectType changes only byte 0. The object keeps its class, so the new type
        /// takes effect for subclass choice only when the buffer is passed to Create again.
        /// </summary>
        public DramRgbProEffectType EffectType
        {
            get { return (DramRgbProEffectType)Data[0]; }
            set { Data[0] = (byte)value; }
        }
    }

    public sealed class AdvancedSelector : Selector
    {
        public AdvancedSelector()
            : base()
        {
        }

        public AdvancedSelector(byte[] data)
            : base(data)
        {
        }

        /// <summary>
        /// Color is an ordinary auto-property held outside Data, so it is not part of the 37 bytes.
        /// </summary>
        public RgbColor Color { get; set; }

        public byte WaveTailLength
        {
            get { return Data[1]; }
            set { Data[1] = value; }
        }

        public byte WaveVelocity
        {
            get { return Data[2]; }
            set { Data[2] = value; }
        }

        public Boolean IsWaveDoubleSided
        {
            get { return GetBool(3); }
            set { SetBool(value, 3); }
        }

        public WaveSpread WaveSpreadType
        {
            get { return (WaveSpread)Data[4]; }
            set { Data[4] = (byte)value; }
        }

        /// <summary>
        /// WaveAngle takes bytes 5-8, X takes 9-12 and Y takes 13-16. Each is an Int32 in
        /// BitConverter's platform byte order.
        /// </summary>
        public int WaveAngle
        {
            get { return GetInt32(5); }
            set { SetInt32(value, 5); }
        }

        public int X
        {
            get { return GetInt32(9); }
            set { SetInt32(value, 9); }
        }

        public int Y
        {
            get { return GetInt32(13); }
            set { SetInt32(value, 13); }
        }

        public Boolean IsEffecActiveOnKeyPress
        {
            get { return GetBool(17); }
            set { SetBool(value, 17); }
        }

        public Boolean IsEffecActiveWithMode
        {
            get { return GetBool(18); }
            set { SetBool(value, 18); }
        }

        public Boolean IsEffectStoppedOnKeyPress
        {
            get { return GetBool(19); }
            set { SetBool(value, 19); }
        }

        public Boolean IsEffectStoppedOnKeyRelease
        {
            get { return GetBool(20); }
            set { SetBool(value, 20); }
        }

        /// <summary>
        /// EffectDuration takes bytes 21-22 and NumberOfTimes takes 23-24. Bytes 25-36 are never
        /// touched by this class.
        /// </summary>
        public UInt16 EffectDuration
        {
            get { return GetUInt16(21); }
            set { SetUInt16(value, 21); }
        }

        public UInt16 NumberOfTimes
        {
            get { return GetUInt16(23); }
            set { SetUInt16(value, 23); }
        }

        private void SetInt32(int value, int i)
        {
            SetBytes(BitConverter.GetBytes(value), i);
        }

        private void SetUInt16(UInt16 value, int i)
        {
            SetBytes(BitConverter.GetBytes(value), i);
        }

        /// <summary>
        /// Copies each byte into Data starting at offset i. The offsets passed in leave room for 4
        /// or 2 bytes inside the 37-byte buffer.
        /// </summary>
        private void SetBytes(byte[] value, int i)
        {
            foreach (var item in value)
            {
                Data[i++] = item;
            }
        }

        private int GetInt32(int i)
        {
            return BitConverter.ToInt32(Data, i);
        }

        private UInt16 GetUInt16(int i)
        {
            return BitConverter.ToUInt16(Data, i);
        }

        private void SetBool(Boolean value, int i)
        {
            Data[i] = value ? (byte)0x01 : (byte)0x00; ;
        }

        /// <summary>
        /// Any nonzero byte reads as true, while SetBool writes only 0x01 or 0x00.
        /// </summary>
        private Boolean GetBool(int i)
        {
            return Data[i] != 0x00;
        }
    }

    public sealed class BasicSelector : Selector
    {
        public BasicSelector()
            : base()
        {
        }

        public BasicSelector(byte[] data)
            : base(data)
        {
        }

        public DramRgbProEffectSpeed Speed
        {
            get { return (DramRgbProEffectSpeed)Data[1]; }
            set { Data[1] = (byte)value; }
        }

        public DramRgbProColorMode ColorMode
        {
            get { return (DramRgbProColorMode)Data[2]; }
            set { Data[2] = (byte)value; }
        }

        public DramRgbProDirection Direction
        {
            get { return (DramRgbProDirection)Data[3]; }
            set { Data[3] = (byte)value; }
        }

        public DramRgbProDuration Duration
        {
            get { return (DramRgbProDuration)Data[4]; }
            set { Data[4] = (byte)value; }
        }

        public RgbColor Color1
        {
            // Color1 is stored at bytes 5-7 as red, green and blue, and Color2 at bytes 9-11. The
            // getters ignore bytes 8 and 12.
            get { return new RgbColor(Data[5], Data[6], Data[7]); }
            set { SetColor(ref value, 5); }
        }

        public RgbColor Color2
        {
            get { return new RgbColor(Data[9], Data[10], Data[11]); }
            set { SetColor(ref value, 9); }
        }

        /// <summary>
        /// Writes red, green and blue at position and then 0xFF at position+3. That is why each
        /// color takes a 4-byte slot.
        /// </summary>
        private void SetColor(ref RgbColor value, int position)
        {
            Data[position] = value.Red;
            Data[position + 1] = value.Green;
            Data[position + 2] = value.Blue;
            Data[position + 3] = 0xFF;
        }
    }
}
