/*
 * Tests customers, their addresses, contacts, categories and attached files through the shared
 * client's service manager. Each test saves through the Save calls and reads back with GetForEdit
 * and Search. The customer tests also save a second customer, which shows that lookups by customer
 * id return only the first customer's rows.
 */
using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class CustomerTests(StandInClient client)
{
    [Fact]
    public async Task A_customer_is_saved_with_its_own_addresses_and_contact_found_by_text_read_back_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.CustomerSaveAsync(new BCustomerToEdit { Name = "Dupont Événements", CustomerCode = "C-DUP", IsActive = true })).SavedItemId!.Value;
        // The second customer has its own default address and contact, so the later searches by
        // customer id must not pick up its rows.
        var otherId = (await sm.CustomerSaveAsync(new BCustomerToEdit { Name = "Martin Réceptions", IsActive = true })).SavedItemId!.Value;
        await sm.AddressSaveAsync(new BAddressToEdit { CustomerId = otherId, City = "Paris", IsCustomerDefault = true });
        await sm.ContactSaveAsync(new BContactToEdit { CustomerId = otherId, Name = "Paul Martin", Email = "paul@martin.test" });

        var lyonId = (await sm.AddressSaveAsync(new BAddressToEdit { CustomerId = id, City = "Lyon", IsCustomerDefault = true })).SavedItemId!.Value;
        var annecyId = (await sm.AddressSaveAsync(new BAddressToEdit { CustomerId = id, City = "Annecy" })).SavedItemId!.Value;
        var contactId = (await sm.ContactSaveAsync(new BContactToEdit { CustomerId = id, Name = "Jeanne Martin", Email = "jeanne@dupont.test" })).SavedItemId!.Value;
        Assert.Equal("jeanne@dupont.test", (await sm.ContactGetForEditAsync(contactId)).Email);

        var found = await sm.CustomerSearchAsync("dupont");
        Assert.Equal(id, Assert.Single(found.Items).Id);
        // The cities are sorted before the comparison, so the search's own order does not matter.
        Assert.Equal(new[] { "Annecy", "Lyon" }, (await sm.AddressesSearchAsync(null, id)).Items.Select(a => a.City).Order());
        Assert.Equal("Jeanne Martin", Assert.Single((await sm.ContactsSearchAsync(null, id)).Items).Name);
        // A search by id list, with no text, returns only the second customer.
        Assert.Equal(otherId, Assert.Single((await sm.CustomerSearchAsync(customerIds: new[] { otherId })).Items).Id);

        // Moving the default to Annecy must clear it on Lyon, as the reads below check, while the
        // other customer's default address stays set.
        await sm.AddressUpdateCustomerDefaultAsync(annecyId, true);
        var read = await sm.CustomerGetForEditAsync(id);
        Assert.Equal("C-DUP", read.CustomerCode);
        Assert.Equal("Annecy", Assert.Single(read.Addresses, a => a.IsCustomerDefault).City);
        Assert.Equal(2, read.Addresses.Count);
        Assert.Equal(contactId, Assert.Single(read.Contacts).Id);
        Assert.True((await sm.AddressGetForEditAsync(annecyId)).IsCustomerDefault);
        Assert.False((await sm.AddressGetForEditAsync(lyonId)).IsCustomerDefault);
        Assert.True((await sm.CustomerGetForEditAsync(otherId)).Addresses.Single().IsCustomerDefault);

        Assert.True((await sm.ContactDeleteAsync(contactId)).IsDeleted);
        Assert.True((await sm.CustomerDeleteAsync(id)).IsDeleted);
        // After deletion, the text search that found the customer returns nothing.
        Assert.Empty((await sm.CustomerSearchAsync("dupont")).Items);
    }

    [Fact]
    public async Task Customer_categories_are_saved_listed_and_deleted()
    {
        var sm = client.ServiceManager;
        var id = (await sm.CustomerCategorySaveAsync(new BCustomerCategoryToEdit { Intitule = "Mairies", IsActive = true })).SavedItemId!.Value;
        Assert.Equal("Mairies", (await sm.CustomerCategoryGetForEditAsync(id)).Intitule);
        Assert.Contains((await sm.CustomerCategoriesSearchAsync("mairie", null)).Items, c => c.Id == id);
        Assert.True((await sm.CustomerCategoryDeleteAsync(id)).IsDeleted);
    }

    [Fact]
    public async Task A_customer_file_is_uploaded_saved_listed_on_its_customer_only_and_downloaded_with_the_same_bytes()
    {
        var sm = client.ServiceManager;
        var dir = Directory.CreateTempSubdirectory().FullName;
        // The 50,000 bytes follow a pattern that wraps at 256, giving varied content for the
        // byte-for-byte check after download.
        var bytes = Enumerable.Range(0, 50_000).Select(i => (byte)(i * 7)).ToArray();
        // UploadAsync returns an app file id, which the customer file record then reuses as its
        // own Id.
        var appFileId = await client.UploadAsync(dir, "plan.pdf", bytes);

        var customerId = (await sm.CustomerSaveAsync(new BCustomerToEdit { Name = "Client fichiers" })).SavedItemId!.Value;
        var otherId = (await sm.CustomerSaveAsync(new BCustomerToEdit { Name = "Autre client" })).SavedItemId!.Value;
        await sm.SaveCustomerAppFileAsync(new BCustomerAppFileToEdit { Id = appFileId, CustomerId = customerId, Name = "plan", Extension = ".pdf" });
        Assert.Equal("plan", (await sm.GetCustomerAppFileForEditAsync(customerId, appFileId)).Name);
        Assert.Single((await sm.GetCustomerAppFileSearchAsync(customerId, null, null)).Items);
        // The file is saved for one customer only, so the other customer's list is empty.
        Assert.Empty((await sm.GetCustomerAppFileSearchAsync(otherId, null, null)).Items);

        var downloaded = await sm.AppFileDownloadAsync(appFileId, "plan", dir, ".pdf");
        Assert.Equal(bytes, File.ReadAllBytes(downloaded));

        Assert.True((await sm.DeleteCustomerAppFileAsync(customerId, appFileId)).IsDeleted);
    }
}
