// Stand-in for DisplayMetricsAndroid (reads Android's DisplayMetrics through the Java bridge):
// there is no device, so it gives the values of a baseline (mdpi) screen.
public static class DisplayMetricsAndroid
{
    public static float Density { get { return 1f; } }
    public static int DensityDPI { get { return 160; } }
    public static float ScaledDensity { get { return 1f; } }
}
