/*
 * Builds an outgoing command report in a fixed-size byte array. Chained setters write left to
 * right from Position, so the order of calls is the wire layout. Two-byte values go high byte
 * first. There is no bounds check, so exceeding BufferSize throws IndexOutOfRangeException.
 */
using CyvaVan.Common;
using CyvaVan.Common.DevicesDefinitions.ProDevices;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using System;

namespace CyvaVan.Module.ProDevices.Common
{
  internal abstract class ProDeviceOutputBufferBuilder
  {
    #region Private fields

    private readonly byte[] bufferData;
    private int pos;

    #endregion

    #region Public API

    public byte[] BufferData { get { return bufferData; } }
    /// <summary>
    /// Index of the next free byte; every setter advances it.
    /// </summary>
    public int Position { get { return pos; } protected set { pos = value; } }

    public abstract int BufferSize { get; }

    public ProDeviceOutputBufferBuilder SetCommandCode(byte code)
    {
      // Must be called first so the code lands at index 0.
      BufferData[Position++] = code;
      return this;
    }

    public ProDeviceOutputBufferBuilder SetValue(byte value)
    {
      AddByte(value);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetExternalTemperature(double value)
    {
      // Scaled by 100 and truncated to 16 bits. For example, 25.5 becomes 2550, which is written
      // as 0x09, 0xF6.
      AddInt((int)(100 * value));
      return this;
    }

    public ProDeviceOutputBufferBuilder SetDeviceId(uint value)
    {
      // BitConverter uses machine order; on little-endian machines the reversal puts the most
      // significant byte first.
      var bytes = BitConverter.GetBytes(value);
      //in stream, deviceid is stored in reversed order
      Array.Reverse(bytes);
      AddBytes(bytes);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetLedStripeIndex(ProDeviceLedStripIndexType stripIndex)
    {
      AddByte((byte)stripIndex);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetRGBColor(byte r, byte g, byte b)
    {
      AddByte(r);
      AddByte(g);
      AddByte(b);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetLedSequence(ProDeviceLedCommand command)
    {
      AddBytes(command.ToByteArray());
      return this;
    }

    public ProDeviceOutputBufferBuilder SetGroupLed(ProDeviceGroupLedCommand command)
    {
      AddBytes(command.ToByteArray());
      return this;
    }

    public ProDeviceOutputBufferBuilder SetFanIndex(ProDeviceFanIndexType index)
    {
      AddByte((byte)index);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetFanSpeed(ushort value)
    {
      AddUint16(value);
      return this;
    }

    /// <summary>
    /// Writes every temperature (times 100) and then every fan point, each two bytes. That is
    /// 2×(temps+points) bytes.
    /// </summary>
    public ProDeviceOutputBufferBuilder SetFanCurveData(ProDeviceFanSpeedTempPresetData presetData)
    {
      for (int i = 0; i < presetData.TempValues.Length; i++)
        AddInt(100 * presetData.TempValues[i]);

      for (int i = 0; i < presetData.FanPoints.Length; i++)
        AddInt(presetData.FanPoints[i]);

      return this;
    }

    public ProDeviceOutputBufferBuilder SetTempIndex(ProDeviceTempIndexType index)
    {
      AddByte((byte)index);
      return this;
    }

    public ProDeviceOutputBufferBuilder SetVoltageIndex(ProDeviceVoltageIndexType index)
    {
      AddByte((byte)index);
      return this;
    }

    #endregion

    #region Ctor

    protected ProDeviceOutputBufferBuilder()
    {
      // BufferSize is a virtual call from the base constructor, so an override must not depend on
      // subclass fields, which are not yet initialised.
      bufferData = new byte[BufferSize];
      pos = 0;
    }

    #endregion

    #region Add protection

    protected void AddByte(byte data)
    {
      BufferData[pos++] = data;
    }

    protected void AddBytes(byte[] data)
    {
      for (int i = 0; i < data.Length; i++)
        BufferData[pos++] = data[i];
    }

    /// <summary>
    /// Keeps only the low 16 bits. For example, -5 is written as 0xFF, 0xFB.
    /// </summary>
    protected void AddInt(int value)
    {
      AddUint16((ushort)(value & 0xFFFF));
    }

    protected void AddUint16(ushort value)
    {
      var v = new CLinkUint16(value);
      // High byte before low byte.
      BufferData[pos++] = v.HighByte;
      BufferData[pos++] = v.LowByte;
    }

    #endregion
  }
}
