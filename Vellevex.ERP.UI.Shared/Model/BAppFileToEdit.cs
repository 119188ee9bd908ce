/*
 * Abstract base for editable file records; the toolkit's ObservableProperty generator turns each
 * field into a public property (for example _storageDirectoryId becomes StorageDirectoryId), which
 * is why the class is partial.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public abstract partial class BAppFileToEdit : BObjectWithId
{
    [ObservableProperty]
    private int? _storageDirectoryId;
    [ObservableProperty]
    private long? size;
    [ObservableProperty]
    private string? checksum;
    [ObservableProperty]
    private DateTime? createdDate;
    [ObservableProperty]
    private string? _extension;
    [ObservableProperty]
    private string name;
    [ObservableProperty]
    private string? storageName;
    [ObservableProperty]
    private string? comment;
    protected BAppFileToEdit()
    {
    }
}
