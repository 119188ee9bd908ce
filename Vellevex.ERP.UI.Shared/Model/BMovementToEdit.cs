/*
 * Editable stock movement: type, date, comment and two observable child lists, one of article
 * lines and one of kit entries, with notifications through the base SetProperty.
 */
using System;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model;

public class BMovementToEdit : BObjectWithId
{
    private MovementType? _movementType;
    public MovementType? MovementType
    {
        get { return _movementType; }
        set { SetProperty(ref _movementType, value); }
    }

    private DateTime? _movementDate;
    public DateTime? MovementDate
    {
        get { return _movementDate; }
        set { SetProperty(ref _movementDate, value); }
    }

    private string _comment;
    public string Comment
    {
        get { return _comment; }
        set { SetProperty(ref _comment, value); }
    }

    /// <summary>
    /// Neither child collection is created by this class. Both stay null until a caller assigns
    /// them, so consumers must test for null before adding.
    /// </summary>
    private ObservableCollection<BMovementArticleToEdit> _movementsArticles;
    public ObservableCollection<BMovementArticleToEdit> MovementsArticles
    {
        get { return _movementsArticles; }
        set { SetProperty(ref _movementsArticles, value); }
    }

    private ObservableCollection<BMovementKitToEdit> _movementsKits;
    public ObservableCollection<BMovementKitToEdit> MovementsKits
    {
        get { return _movementsKits; }
        set { SetProperty(ref _movementsKits, value); }
    }
}
