// Stand-in for the CodeStage Anti-Cheat Toolkit's obscured types: plain values with the
// conversions the game uses (no in-memory encryption). ObscuredUInt writes its plain value to JSON,
// so design data that holds one (shop packages) keeps it through Newtonsoft.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [UnityEngine.SerializeField] int value;
        public int GetDecrypted() => value;
        public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
        public static implicit operator int(ObscuredInt v) => v.value;
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredUInt
    {
        [UnityEngine.SerializeField, Newtonsoft.Json.JsonProperty] uint value;
        public uint GetDecrypted() => value;
        public static implicit operator ObscuredUInt(uint v) => new ObscuredUInt { value = v };
        public static implicit operator uint(ObscuredUInt v) => v.value;
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [UnityEngine.SerializeField] float value;
        public float GetDecrypted() => value;
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat { value = v };
        public static implicit operator float(ObscuredFloat v) => v.value;
        public static implicit operator ObscuredFloat(ObscuredInt v) => new ObscuredFloat { value = v };
        public override string ToString() => value.ToString();
    }
}
