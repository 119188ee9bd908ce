/*
 * Wraps an item with an Id in a bindable row that has a primary and a secondary selection flag.
 * The row's Id is taken from the wrapped item and cannot be set. Clearing the primary flag also
 * clears the secondary one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model.Base
{
    public partial class SelectableModel<T> : BObjectWithId
        where T : ObjectWithId
    {
        #region Binding Elements

        [ObservableProperty]
        private bool isSelectedSecondary;


        /// <summary>
        /// Backed by a hand-written property below, so clearing it can also clear the secondary
        /// flag.
        /// </summary>
        private bool isSelectedPrimary;
       

        #endregion ///Binding Elements


        #region Elements

        public T? ItemToSelect { get; set; }

        #endregion ///Elements

        #region Overrides BObjectWithId
        
        ///<inheritdoc />
        public override int? Id
        {
            // Reads through to the wrapped item, so the row has no Id while ItemToSelect is null.
            get => ItemToSelect?.Id;

            // Assigning an Id always throws NotSupportedException.
            [DoesNotReturn]
            set => throw new NotSupportedException();
        }

        #endregion ///Overrides BObjectWithId

        #region Property

        public bool IsSelectedPrimary
        {
            get => isSelectedPrimary;

            set
            {
                // Setting the secondary flag alone never sets the primary one.
                if (!value && IsSelectedSecondary)
                {
                    IsSelectedSecondary = false;
                }

                SetProperty(ref isSelectedPrimary, value);
            }
        }

        #endregion ///Property


        #region Constructeur/Destructeur

        public SelectableModel(
             T    item,
             bool isSelectedprimary,
             bool isSelectedSecondary)
            : base()
        {
            ItemToSelect        = item;
            IsSelectedPrimary   = isSelectedprimary;
            // Secondary is set after primary, so arguments (false, true) produce a row with only
            // the secondary flag on.
            IsSelectedSecondary = isSelectedSecondary;
        }

        #endregion ///Constructeur/Destructeur

    }
}
