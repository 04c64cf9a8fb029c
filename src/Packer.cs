/// <summary>
/// Packs values in the 0 to 1 range into one float as integer bit fields: four 6-bit fields, three
/// 8-bit fields or two 12-bit fields.
/// </summary>
public static class Packer
{
    public static float ToFloat(float x, float y, float z, float w)
    {
        // Each input is clamped to the 0 to 1 range, then scaled to 0 to 63 and floored, so x=0.5
        // gives 31. The largest result is 2^24-1, which a float holds exactly.
        x = x < 0 ? 0 : 1 < x ? 1 : x;
        y = y < 0 ? 0 : 1 < y ? 1 : y;
        z = z < 0 ? 0 : 1 < z ? 1 : z;
        w = w < 0 ? 0 : 1 < w ? 1 : w;
        return
            (UnityEngine.Mathf.FloorToInt(w * 63) << 18) +
            (UnityEngine.Mathf.FloorToInt(z * 63) << 12) +
            (UnityEngine.Mathf.FloorToInt(y * 63) << 6) +
            UnityEngine.Mathf.FloorToInt(x * 63);
    }
    
    public static float ToFloat(UnityEngine.Vector4 factor)
    {
        // Clamp01 repeats the clamping that the four-argument overload already does.
        return ToFloat(UnityEngine.Mathf.Clamp01(factor.x), UnityEngine.Mathf.Clamp01(factor.y), UnityEngine.Mathf.Clamp01(factor.z), UnityEngine.Mathf.Clamp01(factor.w));
    }

    public static float ToFloat(float x, float y, float z)
    {
        x = x < 0 ? 0 : 1 < x ? 1 : x;
        y = y < 0 ? 0 : 1 < y ? 1 : y;
        z = z < 0 ? 0 : 1 < z ? 1 : z;
        // Uses 8 bits per channel, so (1,0,0) packs to 255 and (0,0,1) packs to 255<<16 =
        // 16711680.
        return
            (UnityEngine.Mathf.FloorToInt(z * 255) << 16) +
            (UnityEngine.Mathf.FloorToInt(y * 255) << 8) +
            UnityEngine.Mathf.FloorToInt(x * 255);
    }
    
    public static float ToFloat(float x, float y)
    {
        x = x < 0 ? 0 : 1 < x ? 1 : x;
        y = y < 0 ? 0 : 1 < y ? 1 : y;
        // Uses two 12-bit fields, so y=1 alone gives 4095<<12 = 16773120.
        return
            (UnityEngine.Mathf.FloorToInt(y * 4095) << 12) +
            UnityEngine.Mathf.FloorToInt(x * 4095);
    }
}
