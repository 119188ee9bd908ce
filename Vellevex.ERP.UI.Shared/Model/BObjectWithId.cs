using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Vellevex.ERP.UI.Shared.Model;

public abstract class BObjectWithId: ObservableObject
{
    /// <summary>
    /// Plain auto-property: setting Id raises no PropertyChanged, so it never marks the object
    /// dirty.
    /// </summary>
    public virtual int? Id { get; set; }

    /// <summary>
    /// Indicates whether any PropertyChanged event has been raised since creation
    /// That permit to know if the object is dirty
    /// </summary>
    public bool HasChanges { get; private set; }

    /// <summary>
    /// reset the HasChanges property, for instance when object is saved in database
    /// </summary>
    public void ResetChanges()
    {
        HasChanges = false;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
        string propertyName = e.PropertyName;
        // Empty names (all properties refreshed), HasChanges itself and tooltip properties do not
        // count as edits.
        if (!string.IsNullOrWhiteSpace(propertyName) && propertyName != nameof(HasChanges) && !propertyName.Contains("ToolTip"))
        {
            // Set before the event is raised, so handlers already see HasChanges true.
            HasChanges = true;
        }
        base.OnPropertyChanged(e);
    }
}
