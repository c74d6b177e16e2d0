/// <summary>
/// Banner placement and size options, each with a fixed integer value.
/// </summary>
public enum IronSourceBannerPosition { TOP = 1, BOTTOM = 2 }

public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [System.Obsolete] TABLET_BANNER = 4,
    SMART_BANNER = 5
}
