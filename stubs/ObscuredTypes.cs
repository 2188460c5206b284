// Replacement for the Anti-Cheat Toolkit library (ObscuredTypes): a small working stand-in written from the game's calls.
// Plain holders: the values are not obscured.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        int value;
        public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
        public static implicit operator int(ObscuredInt o) => o.value;
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredFloat
    {
        float value;
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
        public static implicit operator float(ObscuredFloat o) => o.value;
        public override string ToString() => value.ToString();
    }
}
