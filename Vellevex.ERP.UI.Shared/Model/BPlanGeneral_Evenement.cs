using System;
using System.Collections.Generic;
using System.Linq;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Model
{
    /// <summary>
    /// Événement de transport/montage/démontage/préparation pouvant être déplacé graphiquement dans le planning
    /// </summary>
    public class BPlanGeneral_Evenement : ObjectBase
    {
        /// <summary>
        /// Backing field for IsSelected, which is the only property here that raises a change
        /// notification from its setter.
        /// </summary>
        private bool isSelected;

        #region Event/Delivery

        /// <summary>
        /// Identifiant du devis
        /// </summary>
        public int QuotationId { get; set; }

        /// <summary>
        /// Numéro du devis
        /// </summary>
        public string QuotationNumber { get; set; }

        /// <summary>
        /// Valeur HT du devis (HT sans frais de transport) en euros.
        /// </summary>
        public decimal? QuotationTotalHT { get; set; }

        /// <summary>
        /// Identifiant du type de la manifestation  
        /// </summary>
        public int? ManifestationTypeId { get; set; }

        /// <summary>
        /// Manifestation
        /// </summary>
        public string ManifestationType_Intitule { get; set; } 

        /// <summary>
        /// Entête de l'adresse de livraison
        /// </summary>
        public string Entete_Delivery { get; set; }

        /// <summary>
        /// Identifiant de l'adresse de livraison
        /// </summary>
        public int? AddressId_Delivery { get; set; }

        /// <summary>
        /// Code postal de l'adresse de livraison
        /// </summary>
        public string Delivery_ZipCode { get; set; }

        /// <summary>
        /// Commune de l'adresse de livraison
        /// </summary>
        public string Delivery_City { get; set; }

        /// <summary>
        /// Libellé du client livré
        /// </summary>
        public string CustomerDelivery_Name { get; set; }

        /// <summary>
        /// Code client du client livré
        /// </summary>
        public string CustomerDelivery_CustomerCode { get; set; } 

        #endregion


        #region Affichage

        /// <summary>
        /// Texte affiché dans le pavé du planning
        /// </summary>
        public string PlanDisplayedText => Delivery_City ?? "<>";

        /// <summary>
        /// Texte tooltip du pavé dans le planning
        /// </summary>
        public string PlanTooltipText => (QuotationNumber + Environment.NewLine + Entete_Delivery).Trim();

        /// <summary>
        ///  (1er = 0, 2e = 1, 3e = 2...)
        /// </summary>
        public int PositionIndex { get; set; }

        /// <summary>
        /// Couleurs de l'événement, généré par le server (mais le client peut calculer ses propres couleurs)
        /// </summary>
        public List<string> Colors { get; set; }

        /// <summary>
        /// Si ce montage doit être affiché dans un format de couleur spécifique
        /// </summary>
        public bool IsMontage { get; set; }

        /// <summary>
        /// Si ce démontage doit être affiché dans un format de couleur spécifique
        /// </summary>
        public bool IsDemontage { get; set; }

        /// <summary>
        /// Si c'est un événement de préparation
        /// </summary>
        public bool IsPreparation { get; set; }

        /// <summary>
        /// Début de l'événement
        /// </summary>
        public bool IsEvenementDebut { get; set; }

        /// <summary>
        /// Fin de l'événement
        /// </summary>
        public bool IsEvenementFin { get; set; }

        /// <summary>
        /// Texte dans l'événement, généré par le server
        /// </summary>
        public string Text { get; set; }


        #endregion

        #region Côté Client


        /// <summary>
        /// Si l'événement est sélectionné
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // The field is stored before the notification so handlers read the new value.
                isSelected = value;
                // Raised on every assignment, even when the value is unchanged.
                FirePropertyChanged(nameof(IsSelected));
            }
        } 

        /// <summary>
        /// Si l'événement est un un début du lundi ou une fin du lundi
        /// </summary>
        public bool IsMonday { get; set; }

        /// <summary>
        /// Si le planning a besoin d'être notifié (actuellement juste lorsqu'un pavé est renseigné à plus de 20h, affiche un symbole dans le plan)
        /// </summary>
        public bool HasAlert { get; set; }

        #endregion


        /// <summary>
        /// Si le pavé est multi-couleurs
        /// </summary>
        public bool HasMultipleColors => (Colors?.Count ?? 0) > 1;

        /// <summary>
        /// Couleur par défaut du pavé
        /// </summary>
        public string DefaultColor { get; private set; }

        /// <summary>
        /// Couleur principale du pavé
        /// </summary>
        public string Color { get; private set; }

        /// <summary>
        /// Builds an event block with its color list and the fallback color used when that list
        /// gives none.
        /// </summary>
        public BPlanGeneral_Evenement(List<string> colors, string defaultColor)
        {
            // The caller's list reference is kept, so later edits to that list change
            // HasMultipleColors, which reads Colors.Count live, but not Color.
            Colors = colors;
            DefaultColor = defaultColor;
            // Color is fixed here: the first entry of colors, or defaultColor when the list is
            // null or empty. For example, ["#A", "#B"] gives "#A", and null or [] gives
            // defaultColor. Assigning Colors later does not recompute it.
            Color = colors?.FirstOrDefault() ?? defaultColor;

            // HasMultipleColors has no setter of its own, so its change is announced here. It is
            // true only when there are two or more colors.
            FirePropertyChanged(nameof(HasMultipleColors));
        }
    }
}
