using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.Model.Enum;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class SettingsTests(StandInClient client)
{
    [Fact]
    public async Task A_staff_member_is_saved_found_read_and_deleted()
    {
        var sm = client.ServiceManager;
        // SavedItemId is set on a successful save, so the null-forgiving Value yields the new id
        // that the calls below use.
        var id = (await sm.StaffSaveAsync(new BStaffToEdit { FirstName = "Paul", LastName = "Girard", AvailableFrom = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        // The search is given lower-case "girard" and must still find "Girard", so the name filter
        // ignores case.
        Assert.Contains((await sm.StaffSearchAsync("girard", null, null, null)).Items, s => s.Id == id);
        // The date is read back unchanged, which shows it is stored without shifting.
        Assert.Equal(new DateTime(2026, 1, 1), (await sm.StaffGetForEditAsync(id)).AvailableFrom);
        Assert.True((await sm.StaffDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task Staff_profiles_their_dated_costs_and_lunch_costs_are_saved_and_listed()
    {
        var sm = client.ServiceManager;
        var profileId = (await sm.StaffProfileSaveAsync(new BStaffProfileToEdit { Name = "Monteur", IsActive = true, HasLunchPrime = true })).SavedItemId!.Value;
        Assert.Contains((await sm.StaffProfileSearchAsync("monteur")).Items, p => p.Id == profileId);

        // A second profile with its own cost is saved so that the profile filter in the cost
        // search can be seen to exclude it.
        var otherProfileId = (await sm.StaffProfileSaveAsync(new BStaffProfileToEdit { Name = "Chauffeur", IsActive = true })).SavedItemId!.Value;
        var costId = (await sm.StaffProfileCostSaveAsync(new BStaffProfileCostToEdit { StaffProfileId = profileId, HourCost = 32.5m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        await sm.StaffProfileCostSaveAsync(new BStaffProfileCostToEdit { StaffProfileId = otherProfileId, HourCost = 28m, StartDate = new DateTime(2026, 1, 1) });
        Assert.Equal(32.5m, (await sm.StaffProfileCostGetForEditAsync(costId)).HourCost);
        // Only this profile's cost comes back, even though both costs share the same start date.
        Assert.Equal(costId, Assert.Single((await sm.StaffProfileCostSearchAsync(null, null, profileId)).Items).Id);
        Assert.True((await sm.StaffProfileCostDeleteAsync(costId)).IsDeleted);

        var lunchId = (await sm.LunchCostSaveAsync(new BLunchCostToEdit { Cost = 14m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        Assert.Contains((await sm.LunchCostSearchAsync(null, null)).Items, l => l.Id == lunchId);
        Assert.True((await sm.LunchCostDeleteAsync(lunchId)).IsDeleted);
    }

    [Fact]
    public async Task A_vehicle_is_saved_deactivated_reactivated_and_its_fuel_price_kept()
    {
        var sm = client.ServiceManager;
        var id = (await sm.VehicleSaveAsync(new BVehicleToEdit { Designation = "Camion 20m3", FuelType = FuelType.Diesel, IsActive = true })).SavedItemId!.Value;
        Assert.Contains((await sm.VehicleSearchAsync("camion")).Items, v => v.Id == id);

        // Deactivating and reactivating only changes the flag; the vehicle still opens for editing
        // in both states.
        await sm.VehicleSetActiveStateAsync(id, false);
        Assert.False((await sm.VehicleGetForEditAsync(id)).IsActive);
        await sm.VehicleSetActiveStateAsync(id, true);
        Assert.True((await sm.VehicleGetForEditAsync(id)).IsActive);

        var fuelId = (await sm.FuelCostSaveAsync(new BFuelCostToEdit { FuelType = FuelType.Gasoil, UnitCost = 1.72m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        var superId = (await sm.FuelCostSaveAsync(new BFuelCostToEdit { FuelType = FuelType.Super, UnitCost = 1.89m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        // The cost was saved as Gasoil but is expected to read back as Diesel, and the Gasoil
        // search below still finds it, so the two values count as the same fuel here.
        Assert.Equal(FuelType.Diesel, (await sm.FuelCostGetForEditAsync(fuelId)).FuelType);
        var gasoilPrices = (await sm.FuelCostSearchAsync(null, null, FuelType.Gasoil)).Items;
        Assert.Contains(gasoilPrices, f => f.Id == fuelId);
        // The fuel-type filter leaves out the Super price that was saved on the same date.
        Assert.DoesNotContain(gasoilPrices, f => f.Id == superId);
        Assert.True((await sm.FuelCostDeleteAsync(fuelId)).IsDeleted);
    }

    [Fact]
    public async Task A_user_and_a_user_group_with_its_members_are_saved_and_read()
    {
        var sm = client.ServiceManager;
        // The fixture's admin account is expected among the users, with the last name that also
        // appears in its display "A.Vellevex".
        Assert.Contains((await sm.UserSearchAsync()).Items, u => u.LastName == "Vellevex");
        var user = new BUserToEdit { UserName = "lmoreau", FirstName = "Lucie", LastName = "Moreau", StaffId = 3, IsActive = true, NewPassword = "s3cret", NewPasswordConfirm = "s3cret" };
        var userId = (await sm.UserSaveAsync(user)).SavedItemId!.Value;
        Assert.Contains((await sm.UserSearchAsync(filter: "moreau")).Items, u => u.Id == userId);
        // The staff link given on creation comes back on read.
        var read = await sm.UserGetForEditAsync(userId);
        Assert.Equal(3, read.StaffId);
        read.FirstName = "Lucie-Anne";
        await sm.UserSaveAsync(read);   // saved again without a new password: the old one still signs in
        // This replaces the admin session in the shared AccountStore with the new user's session.
        await sm.AuthenticateAsync(null, "lmoreau", "s3cret");
        // The display is the first-name initial, a dot and the last name: "Lucie-Anne" and
        // "Moreau" give "L.Moreau".
        Assert.Equal("L.Moreau", client.AccountStore.UserDisplay);
        // Signing back in as admin restores the session that the group calls and the other tests
        // need.
        await client.SignInAsync();

        // The member is given by id alone; read-back shows the group keeps exactly that one user.
        var group = new BUserGroupToEdit { Name = "Commerciaux", AppRights = new ApplicationRights(), Users = new() { new UserToList { Id = userId } } };
        // The right is set after construction, and the read-back below checks that it is stored.
        group.Has_WebAccessToAllEvents = true;
        var groupId = (await sm.UserGroupSaveAsync(group)).SavedItemId!.Value;
        var readGroup = await sm.UserGroupGetForEditAsync(groupId);
        Assert.Equal(userId, Assert.Single(readGroup.Users).Id);
        Assert.True(readGroup.Has_WebAccessToAllEvents);
    }

    [Fact]
    public async Task Vat_rates_ribs_and_payment_modes_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        // The rate is held as a fraction (0.2 for 20 %), and the accounting code also serves as
        // the search text.
        var vatId = (await sm.VATRateSaveAsync(new BVATRateToEdit { Rate = 0.2m, IsActive = true, AccountingCode = "445710" })).SavedItemId!.Value;
        Assert.Equal(0.2m, (await sm.VATRateGetForEditAsync(vatId)).Rate);
        Assert.Contains((await sm.VATRatesSearchAsync("445710")).Items, v => v.Id == vatId);
        Assert.True((await sm.VATRateDeleteAsync(vatId)).IsDeleted);

        // The search matches a word inside the name, here "courant" in "Compte courant".
        var ribId = (await sm.RIBSaveAsync(new BRIBToEdit { Name = "Compte courant", Banque = "30004", IsActive = true })).SavedItemId!.Value;
        Assert.Contains((await sm.RIBsSearchAsync("courant")).Items, r => r.Id == ribId);
        Assert.True((await sm.RIBDeleteAsync(ribId)).IsDeleted);

        var modeId = (await sm.PaymentModeSaveAsync(new BPaymentModeToEdit { Designation = "Virement", ShortName = "VIR", UseRib = true })).SavedItemId!.Value;
        Assert.True((await sm.PaymentModeGetForEditAsync(modeId)).UseRib);
        Assert.Contains((await sm.PaymentModesSearchAsync("virement")).Items, m => m.Id == modeId);
        Assert.True((await sm.PaymentModeDeleteAsync(modeId)).IsDeleted);
    }

    [Fact]
    public async Task Margin_and_kilometer_rates_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        // Leaving both date bounds null lists rates of every period.
        var marginId = (await sm.MarginRateSaveAsync(new BMarginRateToEdit { Rate = 0.35m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        Assert.Contains((await sm.MarginRateSearchAsync(null, null)).Items, m => m.Id == marginId);
        Assert.True((await sm.MarginRateDeleteAsync(marginId)).IsDeleted);

        var kmId = (await sm.KilometerRateSaveAsync(new BKilometerRateToEdit { Rate = 0.6m, StartDate = new DateTime(2026, 1, 1) })).SavedItemId!.Value;
        Assert.Equal(0.6m, (await sm.KilometerRateGetForEditAsync(kmId)).Rate);
        Assert.True((await sm.KilometerRateDeleteAsync(kmId)).IsDeleted);
    }

    [Fact]
    public async Task Print_settings_numbering_and_invoice_settings_are_saved_and_read_back_by_document_type()
    {
        var sm = client.ServiceManager;
        // Print settings are keyed by document type, so saving and reading both use Invoice rather
        // than an id.
        await sm.PrintSettingSaveAsync(new BPrintSettingToEdit { DocumentType = DocumentType.Invoice, LegalNotes = "SARL au capital de 10 000 €" });
        var printSetting = await sm.PrintSettingGetForEditAsync(DocumentType.Invoice);
        Assert.Equal("SARL au capital de 10 000 €", printSetting.LegalNotes);
        // The preview is built from the settings that were read back and must produce some
        // content.
        Assert.NotEmpty(await sm.PrintSettingPreviewAsync(printSetting));

        // Only the round trip of the format text is checked here, not the numbers it would
        // produce.
        await sm.NumberingSaveAsync(new BNumberingToEdit { Title = "Factures", DocumentType = DocumentType.Invoice, NumberFormat = "F[A4]-[N5]" });
        Assert.Equal("F[A4]-[N5]", (await sm.NumberingGetForEditAsync(null, DocumentType.Invoice)).NumberFormat);

        var invoiceSettings = await sm.InvoiceSettingsGetForEditAsync();   // exists from the start, as the e-invoicing dialog reads it
        invoiceSettings.CPRO_OAuth_ClientId = "vellevex";
        await sm.InvoiceSettingsSaveAsync(invoiceSettings);
        Assert.Equal("vellevex", (await sm.InvoiceSettingsGetForEditAsync()).CPRO_OAuth_ClientId);
    }

    [Fact]
    public async Task A_save_answered_with_errors_gives_them_to_the_caller()
    {
        // Saving a null customer is answered with errors instead of an exception, and no id is
        // returned, so callers must check HasErrors before they use SavedItemId.
        var response = await client.ServiceManager.CustomerSaveAsync(null);
        Assert.True(response.HasErrors);
        Assert.Null(response.SavedItemId);
    }
}
