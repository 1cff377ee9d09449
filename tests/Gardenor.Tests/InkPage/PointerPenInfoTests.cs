using System;
using System.Runtime.InteropServices;
using Gardenor.Welnovo.InkPage;
using Xunit;

namespace Gardenor.Tests.InkPage
{
    /// <summary>
    /// The screenshot window reads pen points with GetPointerPenInfo, which writes a Win32
    /// POINTER_PEN_INFO into the struct passed by ref: its layout and its flag bits must be the
    /// native ones.
    /// </summary>
    public class PointerPenInfoTests
    {
        [Fact]
        public void PenInfoHasTheWin32Layout()
        {
            Type penInfo = typeof(UndoCommand).Assembly.GetType("Gardenor.Welnovo.InkPage.PointerPenInfo");
            bool is64Bit = IntPtr.Size == 8;

            Assert.Equal(is64Bit ? 96 : 88, Marshal.OffsetOf(penInfo, "penFlags").ToInt32());
            Assert.Equal(is64Bit ? 120 : 112, Marshal.SizeOf(penInfo));

            Type pointerFlags = penInfo.Assembly.GetType("Gardenor.Welnovo.InkPage.PointerFlags");
            Assert.Equal(0x2000 | 0x4000 | 0x8000, (int)Enum.Parse(pointerFlags, "PRIMARY, CONFIDENCE, CANCELLED"));
        }
    }
}
