/*
 * A read-only COM view of one summary row of a file: its account, category and type, with a count
 * and an amount.
 */
using System;
using System.Runtime.InteropServices;

namespace LandeTor.File {
    [Guid("6AE581BC-42D2-4262-8588-A77582A8EA2E")]
    public interface IFileSummaryRow {
        string Account { get; }
        string Category { get; }
        string FileSummaryRowType { get; }
        int Count { get; }
        ICurrency AmountInfo { get; }
    }
}
