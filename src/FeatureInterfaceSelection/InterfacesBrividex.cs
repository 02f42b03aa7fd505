namespace FeatureInterfaceSelection
{
    /// <summary>
    /// The control interfaces a driver can listen to, as stored in memory bank byte 13
    /// </summary>
    public enum InterfacesBrividex
    {
        /// <summary>
        /// Values run 0 to 3 in this order. The validator flags any selection above Line_SW (3).
        /// </summary>
        DALI = 0,
        Analog_1_10V,
        AmpDim,
        Line_SW
    }
}
