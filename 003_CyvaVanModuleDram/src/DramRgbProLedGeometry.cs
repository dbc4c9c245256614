/*
 * Precomputes LED coordinates for each memory slot as 92-byte blocks. Each block holds three ints
 * (diagonal, centre X and centre Y) followed by ten X/Y int pairs, one per LED for segments 0 to
 * 9. Every slot gets a normal block and a reversed one whose Y values run the other way. With a
 * pump, slots in the upper half are shifted right by half the slot count, which leaves empty
 * columns in the middle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Module.Dram
{
    public class DramRgbProLedGeometry
    {
        public const int StepX = 5;
        public const int StepY = 10;
        public const int CountOfLeds = 10;
        public const int SizeOfGeometry = 92;

        public DramRgbProLedGeometry(int maxCount, bool hasPump)
        {
            this.maxCount = maxCount;
            if (maxCount > 0)
            {
                // middle is both the number of extra columns added to the width and the shift
                // passed to SlotGeometry as split.
                var middle = (hasPump ? maxCount / 2 : 0);

                // diagonal = sqrt((W/2) ^ 2 + (H/2) ^ 2) * 2) 
                // centerX  = SlotsX/2 * StepX
                // centerY  = StepY * 5
                centerX = (maxCount + middle) * StepX / 2;
                centerY = 50;
                // The square root is truncated before doubling. With maxCount 4 and a pump,
                // centerX is (4 + 2) * 5 / 2 = 15, sqrt(225 + 2500) = 52.2 becomes 52, and
                // diagonal is 104.
                diagonal = (int)Math.Sqrt((centerX * centerX) + (centerY * centerY)) * 2;
                slotGeometries = new List<SlotGeometry>();
                for (var slot = 0; slot < maxCount; slot++)
                {
                    slotGeometries.Add(new SlotGeometry(diagonal, centerX, centerY, slot, middle, maxCount / 2));
                }
            }
        }

        /// <summary>
        /// First throws if no slot matches, including when a non-positive maxCount left the list
        /// unbuilt. The returned array is the stored one, not a copy.
        /// </summary>
        public byte[] GetSlotGeometry(int slot, bool isReversed) =>
            slotGeometries.First(sg => sg.Slot == slot).GetBytes(isReversed);

        private readonly int maxCount;
        private readonly int diagonal;
        private readonly int centerX;
        private readonly int centerY;
        private readonly List<SlotGeometry> slotGeometries;

        #region Classes

        private class SlotGeometry
        {
            public SlotGeometry(int diagonal, int centerX, int centerY, int slot, int split, int middle)
            {
                this.slot = slot;
                var baseData = BitConverter.GetBytes(diagonal);
                var centerBytesX = BitConverter.GetBytes(centerX);
                var centerBytesY = BitConverter.GetBytes(centerY);
                slotGeometry = new byte[SizeOfGeometry];
                reverseSlotGeometry = new byte[SizeOfGeometry];
                Buffer.BlockCopy(baseData, 0, slotGeometry, 0, baseData.Length);
                Buffer.BlockCopy(centerBytesX, 0, slotGeometry, 4, centerBytesX.Length);
                Buffer.BlockCopy(centerBytesY, 0, slotGeometry, 8, centerBytesY.Length);
                Buffer.BlockCopy(baseData, 0, reverseSlotGeometry, 0, baseData.Length);
                Buffer.BlockCopy(centerBytesX, 0, reverseSlotGeometry, 4, centerBytesX.Length);
                Buffer.BlockCopy(centerBytesY, 0, reverseSlotGeometry, 8, centerBytesY.Length);
                for (var segment = 0; segment < CountOfLeds; segment++)
                {
                    // Here split is the pump offset and middle is maxCount / 2. With four slots
                    // and a pump, slots 0 and 1 stay in columns 0 and 1 while slots 2 and 3 move
                    // to columns 4 and 5, giving X values of 2, 7, 22 and 27.
                    var index = slot < middle ? slot : slot + split;
                    var pointX = (index * StepX) + 2;
                    var pointY = (segment * StepY) + (StepY / 2);
                    // The reversed block mirrors Y, so segment 0 gets 95 instead of 5 and segment
                    // 9 gets 5 instead of 95.
                    var pointY2 = ((CountOfLeds - segment - 1) * StepY) + (StepY / 2);
                    var pointXBytes = BitConverter.GetBytes(pointX);
                    var pointYBytes = BitConverter.GetBytes(pointY);
                    var pointYBytes2 = BitConverter.GetBytes(pointY2);
                    Buffer.BlockCopy(pointXBytes, 0, slotGeometry, 12 + (segment * 8), pointXBytes.Length);
                    Buffer.BlockCopy(pointYBytes, 0, slotGeometry, 12 + (segment * 8) + 4, pointYBytes.Length);
                    Buffer.BlockCopy(pointXBytes, 0, reverseSlotGeometry, 12 + (segment * 8), pointXBytes.Length);
                    Buffer.BlockCopy(pointYBytes2, 0, reverseSlotGeometry, 12 + (segment * 8) + 4, pointYBytes2.Length);
                }
            }

            public int Slot => slot;

            public byte[] GetBytes(bool reversed) => reversed ? reverseSlotGeometry : slotGeometry;

            private readonly int slot;
            private readonly byte[] slotGeometry;
            private readonly byte[] reverseSlotGeometry;
        }

        #endregion
    }
}
