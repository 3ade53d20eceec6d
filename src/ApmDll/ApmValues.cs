namespace ApmDll
{
    /// <summary>
    /// Fixed-size value blocks of the native records. Fixed buffers keep them blittable, so the
    /// records that hold them can come back by reference (extern ref) and be copied byte for byte.
    /// </summary>
    internal partial class Aime
    {
        /// <summary>
        /// The access code as ValueSize (10) BCD bytes.
        /// </summary>
        public unsafe struct AccessCodeValue
        {
            private fixed byte value[Aime.ValueSize];
        }

        /// <summary>
        /// The access code as NUL-padded UTF-16 text: DigitCount (42) bytes, 21 units.
        /// </summary>
        public unsafe struct AccessCodeStr
        {
            private fixed ushort value[Aime.DigitCount / 2];
        }
    }

    internal partial class ApmSystem
    {
        public unsafe struct StandardSerialIdValue
        {
            private fixed ushort value[ApmSystem.StandardSerialIdLength / 2];
        }

        public unsafe struct ShortSerialIdValue
        {
            private fixed ushort value[ApmSystem.ShortSerialIdLength / 2];
        }
    }

    internal partial class Input
    {
        /// <summary>
        /// The gamepad name as NUL-padded UTF-16 text; ArraySize must match the native side
        /// (stubs/apm/apm.c).
        /// </summary>
        public unsafe struct GamepadName
        {
            public const int ArraySize = 64;
            private fixed ushort value[ArraySize];
        }
    }
}
