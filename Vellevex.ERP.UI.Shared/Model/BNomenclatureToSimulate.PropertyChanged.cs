/*
 * Keeps the simulation's computed totals current when its staff-profile, vehicle or other-cost
 * rows change. Each row kind has two handlers. The collection handler moves the row-level
 * PropertyChanged subscription onto added rows and off removed ones. Both handlers then call
 * RaisePropertiesChanged, so every derived cost and flag is announced again. The collection
 * property setters in the main part of the class attach the collection handlers and subscribe the
 * rows already present.
 */
using System.ComponentModel;
using System;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Model
{
    public partial class BNomenclatureToSimulate
    {



        /// <summary>
        /// Only Add and Remove actions change row subscriptions. Any other action skips both
        /// branches and reaches only the final RaisePropertiesChanged call.
        /// </summary>
        private void StaffProfilesInNomenclature_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // OldItems can be null, hence the check. Each removed entry is cast to the row
                // type, so an entry of another type would throw InvalidCastException.
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                        ((BStaffProfileInNomenclatureToSimulate)item).PropertyChanged -= StaffProfileInNomenclature_PropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                        ((BStaffProfileInNomenclatureToSimulate)item).PropertyChanged += StaffProfileInNomenclature_PropertyChanged;
                }
            }

            // Runs after the subscriptions change, so totals such as StaffCost and
            // LunchPrimeTotalQuantity are recomputed with the added or removed rows.
            RaisePropertiesChanged();

        }
        /// <summary>
        /// Fires for any property of any subscribed row. The property name in e is ignored and
        /// every derived value is announced again.
        /// </summary>
        private void StaffProfileInNomenclature_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            RaisePropertiesChanged();
        }

        //Vehicles in nomenclature
        private void VehiclesInNomenclature_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            // Same add/remove bookkeeping as the staff-profile handler, for the vehicle rows that
            // feed VehicleCost.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                        ((BVehicleInNomenclatureToSimulate)item).PropertyChanged -= VehicleInNomenclature_PropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                        ((BVehicleInNomenclatureToSimulate)item).PropertyChanged += VehicleInNomenclature_PropertyChanged;
                }
            }

            RaisePropertiesChanged();

        }
        private void VehicleInNomenclature_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            RaisePropertiesChanged();
        }

        //Others costs
        private void OtherCosts_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            // Same pattern for other-cost rows, which feed OtherCost and GlobalVellevexCost. The
            // add-button entry lives in this collection and is subscribed like any other row.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                        ((BOtherCostToSimulate)item).PropertyChanged -= OtherCost_PropertyChanged;
                }
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                        ((BOtherCostToSimulate)item).PropertyChanged += OtherCost_PropertyChanged;
                }
            }

            RaisePropertiesChanged();

        }
        private void OtherCost_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            RaisePropertiesChanged();
        }
    }
}
