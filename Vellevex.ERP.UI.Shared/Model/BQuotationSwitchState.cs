/*
 * Describes a proposed state change for one quotation. It copies the current state from the list
 * item, offers only the transitions allowed from that state, and reports through IsChangeValid
 * whether the chosen target and date may be applied.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public class BQuotationSwitchState : BObjectWithId
    {
        public string QuotationNumber { get; set; }
        public QuotationState CurrentState { get; set; }
        public DateTime? CurrentStateDate { get; set; }

        private QuotationState? _newState;
        /// <summary>
        /// IsChangeValid is computed, so this setter and the date setter raise its change notice to
        /// keep bound validation in step.
        /// </summary>
        public QuotationState? NewState
        {
            get { return _newState; }
            set { SetProperty(ref _newState, value); OnPropertyChanged(nameof(IsChangeValid)); }
        }

        private DateTime? _newStateDate;
        public DateTime? NewStateDate
        {
            get { return _newStateDate; }
            set { SetProperty(ref _newStateDate, value); OnPropertyChanged(nameof(IsChangeValid)); }
        }

        /// <summary>
        /// Valid only when a date and a state are chosen and the state is one of the offered keys;
        /// since NONE is always offered, picking it counts as valid.
        /// </summary>
        public bool IsChangeValid { get { return NewStateDate != null && NewState != null && AvailableStates?.Keys.ToList().Contains((QuotationState)NewState) == true; } }

        public Dictionary<QuotationState, string>? AvailableStates { get; set; }

        public BQuotationSwitchState(QuotationToList quotation)
        {
            Id = quotation.Id;
            QuotationNumber = quotation.QuotationNumber;
            CurrentState = quotation.State;
            CurrentStateDate = quotation.StateDate;
            // The date defaults to today while NewState stays null, so a new item is invalid until
            // a target is picked.
            NewStateDate = DateTime.Today;
            // NONE is always the first option, labelled as a no-op; the switch then appends the
            // reachable states with their enum descriptions.
            AvailableStates = new Dictionary<QuotationState, string>() { { QuotationState.NONE, "(Ne rien faire)" } };
            // For example, from WAITING the options are NONE, PROPOSAL, PRICED and SIGNED; BROKEN
            // is offered only from PROPOSAL, and ACHIEVED is never offered.
            switch (CurrentState)
            {
                case QuotationState.PROPOSAL:
                    AvailableStates.Add(QuotationState.BROKEN, QuotationState.BROKEN.GetDescription());
                    AvailableStates.Add(QuotationState.WAITING, QuotationState.WAITING.GetDescription());
                    AvailableStates.Add(QuotationState.PRICED, QuotationState.PRICED.GetDescription());
                    AvailableStates.Add(QuotationState.SIGNED, QuotationState.SIGNED.GetDescription());
                    break;
                case QuotationState.WAITING:
                    AvailableStates.Add(QuotationState.PROPOSAL, QuotationState.PROPOSAL.GetDescription());
                    AvailableStates.Add(QuotationState.PRICED, QuotationState.PRICED.GetDescription());
                    AvailableStates.Add(QuotationState.SIGNED, QuotationState.SIGNED.GetDescription());
                    break;
                case QuotationState.PRICED:
                    AvailableStates.Add(QuotationState.PROPOSAL, QuotationState.PROPOSAL.GetDescription());
                    AvailableStates.Add(QuotationState.WAITING, QuotationState.WAITING.GetDescription());
                    AvailableStates.Add(QuotationState.SIGNED, QuotationState.SIGNED.GetDescription());
                    break;
                case QuotationState.SIGNED:
                    AvailableStates.Add(QuotationState.PROPOSAL, QuotationState.PROPOSAL.GetDescription());
                    AvailableStates.Add(QuotationState.WAITING, QuotationState.WAITING.GetDescription());
                    AvailableStates.Add(QuotationState.PRICED, QuotationState.PRICED.GetDescription());
                    break;
                // Quotations in NONE, BROKEN, ACHIEVED or any other unlisted state get only the
                // NONE option, so no real transition can be chosen for them.
                case QuotationState.NONE:
                case QuotationState.BROKEN:
                case QuotationState.ACHIEVED:
                default:
                    break;
            }
            // AvailableStates is a plain auto-property, so bindings are told explicitly that it
            // was filled.
            OnPropertyChanged(nameof(AvailableStates));
        }
    }
}
