// Stand-in for Microsoft.Office.Interop.Excel: Excel is a host program, not served here and not rebuilt.
// Only the members that the export of ListViewModelBase calls, so that the export runs to its end:
// Excel is not started and no spreadsheet is made; the values set are only kept on the objects.

namespace Microsoft.Office.Interop.Excel;

public interface _Application
{
    Workbooks Workbooks { get; }

    bool Visible { get; set; }
}

public class Application : _Application
{
    public Workbooks Workbooks { get; } = new();

    public bool Visible { get; set; }
}

public class Workbooks
{
    public Workbook Add(object template) => new();
}

public interface _Workbook
{
    Sheets Worksheets { get; }

    void Activate();
}

public class Workbook : _Workbook
{
    public Sheets Worksheets { get; } = new();

    public void Activate()
    {
    }
}

public class Sheets
{
    public object Add(object before, object after, object count, object type) => new Worksheet();
}

public interface _Worksheet
{
    string? Name { get; set; }

    Range Columns { get; }

    Range Range { get; }
}

public class Worksheet : _Worksheet
{
    public string? Name { get; set; }

    public Range Columns { get; } = new();

    /// <summary>Cells by address: Range["A1"].</summary>
    public Range Range { get; } = new();
}

/// <summary>Cells of a sheet; Offset[rows, columns] and Resize[rows, columns] give other ranges.</summary>
public class Range
{
    public Range this[string address] => new();

    public RangeByIndex Offset => new();

    public RangeByIndex Resize => new();

    public object? Value { get; set; }

    public object? Value2 { get; set; }

    public object? NumberFormat { get; set; }

    public void AutoFit()
    {
    }
}

public class RangeByIndex
{
    public Range this[int rows, int columns = 0] => new();
}
