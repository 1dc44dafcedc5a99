namespace M3060.Weighing
{
  /// <summary>
  /// filter type
  /// </summary>
  public enum FILTER_TYPE
  {
    /// <summary>
    /// None is 0, the default for an unset filter field.
    /// </summary>
    None,
    Filter1,
    Filter2

  }

  /// <summary>
  /// scale status
  /// </summary>
  public enum SCALE_STATUS
  {
    /// <summary>
    /// NO_ERROR is 0 in each result enum, so a default value reads as success.
    /// </summary>
    NO_ERROR,
    DRIVER_ERROR,
    NO_UPDATE
  }

  /// <summary>
  /// print request results
  /// </summary>
  public enum PRINT_REQUEST_RESULTS
  {
    /// <summary>
    /// Each request type has its own error list; equal names do not share values between enums, for
    /// example MOTION_ERROR is 4 here but 5 in TARE_REQUEST_RESULTS.
    /// </summary>
    NO_ERROR,
    UNDERLOAD_ERROR,
    OVERLOAD_ERROR,
    RETURN_TO_ZERO_ERROR,
    MOTION_ERROR,
    DRIVER_ERROR
  }

  /// <summary>
  /// zero request results
  /// </summary>
  public enum ZERO_REQUEST_RESULTS
  {
    NO_ERROR,
    UNDERLOAD_ERROR,
    OVERLOAD_ERROR,
    RANGE_ERROR,
    MOTION_ERROR,
    DRIVER_ERROR
  }

  /// <summary>
  /// tare request results
  /// </summary>
  public enum TARE_REQUEST_RESULTS
  {
    NO_ERROR,
    UNDERLOAD_ERROR,
    OVERLOAD_ERROR,
    OVER_CAPACITY_ERROR,
    NEGATIVE_WEIGHT_ERROR,
    MOTION_ERROR,
    DRIVER_ERROR
  }

  /// <summary>
  /// accumulation request results
  /// </summary>
  public enum ACCUM_REQUEST_RESULTS
  {
    NO_ERROR,
    UNDERLOAD_ERROR,
    OVERLOAD_ERROR,
    RETURN_TO_ZERO_ERROR,
    NEGATIVE_WEIGHT_ERROR,
    MOTION_ERROR,
    DRIVER_ERROR
  }

  /// <summary>
  /// unit of measure
  /// </summary>
  public enum UNITS
  {
    /// <summary>
    /// LB is 0 and is the default for an unset unit.
    /// </summary>
    LB,
    KG,
    G,
    OZ,
    CUSTOM_1,
    CUSTOM_2
  }

  /// <summary>
  /// value type
  /// </summary>
  public enum VALUE_TYPE
  {
    /// <summary>
    /// GROSS is 0 and is the default value type.
    /// </summary>
    GROSS,
    NET,
    TARE,
    GROSS_TOTAL,
    NET_TOTAL
  }

  /// <summary>
  /// percentage vs divisions
  /// </summary>
  public enum RANGE_BASIS
  {
    /// <summary>
    /// Chooses whether a range limit is read as a percentage or as a count of divisions.
    /// </summary>
    Percentage,
    Divisions
  };
}
