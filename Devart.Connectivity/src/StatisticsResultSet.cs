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

    public override System.Threading.Tasks.Task<bool> ReadAsync(System.Threading.CancellationToken cancellationToken = default) {
      return System.Threading.Tasks.Task.FromResult(false);
    }

    #endregion
  }
}
