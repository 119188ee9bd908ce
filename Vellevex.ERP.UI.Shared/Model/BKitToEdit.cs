/*
 * Editable kit with name, designation, state, an active flag, an optional linked nomenclature, its
 * own color and an observable list of articles. Color resolution is layered: ColorToUse prefers
 * the kit's own Color and falls back to the nomenclature's, while UseNomenclatureColor turns that
 * fallback on or off by clearing or filling Color. Setters of Color and Nomenclature also announce
 * ColorToUse, so bound views refresh the shown color. ToKitToList projects the scalar fields into
 * the list DTO.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BKitToEdit : BObjectWithId
    {
        /// <summary>
        /// New kits start active and with an empty article collection, so ArticlesInKit is non-null
        /// until someone assigns null.
        /// </summary>
        public BKitToEdit()
        {
            IsActive = true;
            ArticlesInKit = new ObservableCollection<BArticleInKitToEdit>();
        }

        private NomenclatureToList nomenclature;
        public NomenclatureToList Nomenclature
        {
            get { return nomenclature; }
            set
            {
                // ColorToUse can fall back to the nomenclature's color, so it is announced as
                // well, even when the nomenclature did not change.
                SetProperty(ref nomenclature, value);
                OnPropertyChanged(nameof(this.ColorToUse));
            }
        }
        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set { SetProperty(ref isActive, value); }
        }
        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        private string _designation;
        public string Designation
        {
            get { return _designation; }
            set { SetProperty(ref _designation, value); }
        }

        private KitState? state;
        public KitState? State
        {
            get { return state; }
            set { SetProperty(ref state, value); }
        }

        private string? color;
        public string? Color
        {
            get { return color; }
            set {
                SetProperty(ref color, value);
                OnPropertyChanged(nameof(this.ColorToUse));
            }
        }

        /// <summary>
        /// Read-only and computed on each read. For example, with Color "" and a nomenclature
        /// colored "#00FF00", it returns "#00FF00". With both unset, it returns null.
        /// </summary>
        public string ColorToUse
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Color))
                {
                    return this.Color;
                }
                return this.Nomenclature?.Color;
            }
        }

        public bool UseNomenclatureColor
        {
            get
            {
                // True only when a nomenclature is present and the kit's own Color is null, empty
                // or whitespace.
                return this.Nomenclature != null && (string.IsNullOrWhiteSpace(this.Color));
            }
            set
            {
                // Acts only when the requested value differs from the current computed state.
                // Setting true without a nomenclature still clears Color, but the getter keeps
                // returning false.
                if ((this.Nomenclature != null && string.IsNullOrWhiteSpace(this.Color)) != value)
                {
                    if (!value)
                    {
                        // Turning the fallback off gives the kit a fixed explicit color, so Color
                        // is no longer blank and the getter flips to false.
                        this.Color = "#FFFFFFFF";
                    }
                    else
                    {
                        this.Color = null;
                    }
                    // The Color setter already announces ColorToUse but not this property, so both
                    // are raised here for bindings on either.
                    OnPropertyChanged(nameof(this.UseNomenclatureColor));
                    OnPropertyChanged(nameof(this.ColorToUse));
                }
            }
        }

        private ObservableCollection<BArticleInKitToEdit> articlesInKit;
        public ObservableCollection<BArticleInKitToEdit> ArticlesInKit
        {
            get { return articlesInKit; }
            set { SetProperty(ref articlesInKit, value); }
        }

        /// <summary>
        /// Id becomes 0 for a kit without an Id. The Nomenclature reference is passed as is, and
        /// ArticlesInKit is not carried over.
        /// </summary>
        public KitToList ToKitToList()
        {
            return new KitToList { Id = Id.GetValueOrDefault(), IsActive = IsActive, Name = Name, Designation = Designation, State = State, Color = Color, Nomenclature = Nomenclature };
        }
    }
}
