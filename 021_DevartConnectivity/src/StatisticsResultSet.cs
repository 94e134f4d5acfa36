namespace Devart.Connectivity {
  /// <summary>
  /// Represents a server response EOF-queries
  /// </summary>
  public sealed class StatisticsResultSet : ResultSetBase {
    private int recordsAffected;
    /// <summary>
    /// initializes a new instance of the StatisticsResultSet class.
    /// </summary>
    public StatisticsResultSet(int recordsAffected) : base (recordsAffected) {
      this.recordsAffected = recordsAffected;
    }
    public StatisticsResultSet(int recordsAffected, FieldInfoCollection fields) : base(fields, recordsAffected) {
    }

    #region IRawResultSet Members

    public override bool Read() {
      return false;
    }

    #endregion
  }
}
