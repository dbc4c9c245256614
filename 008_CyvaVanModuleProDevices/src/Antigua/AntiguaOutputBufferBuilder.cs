/*
 * Command buffer builder for Antigua, fixing the report size.
 */
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
  internal class AntiguaOutputBufferBuilder : ProDeviceOutputBufferBuilder
  {
    #region Public API

    /// <summary>
    /// Writes the command code at position 0 of a fresh buffer.
    /// </summary>
    public static ProDeviceOutputBufferBuilder CreateOutputBuilderForCommand(byte code)
    {
      return new AntiguaOutputBufferBuilder().SetCommandCode(code);
    }

    public override int BufferSize
    {
      // 0x3F is 63 bytes; writing past it throws.
      get { return 0x3F; }
    }

    #endregion
  }
}
