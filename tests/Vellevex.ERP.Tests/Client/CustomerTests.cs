using Vellevex.ERP.Model.DTO;
using Vellevex.ERP.UI.Shared.Model;
using Xunit;

namespace Vellevex.ERP.Tests.Client;

[Collection("Client")]
public class CustomerTests(StandInClient client)
{
    [Fact]
    public async Task A_customer_is_saved_with_its_address_and_contact_found_by_text_read_back_and_deleted()
    {
        var sm = client.ServiceManager;
        var customer = new BCustomerToEdit { Name = "Dupont Événements", CustomerCode = "C-DUP", IsActive = true };
        customer.Addresses.Add(new AddressToList { City = "Lyon" });
        var id = (await sm.CustomerSaveAsync(customer)).SavedItemId!.Value;

        var addressId = (await sm.AddressSaveAsync(new BAddressToEdit { CustomerId = id, City = "Lyon", IsCustomerDefault = true })).SavedItemId!.Value;
        var contactId = (await sm.ContactSaveAsync(new BContactToEdit { CustomerId = id, Name = "Jeanne Martin", Email = "jeanne@dupont.test" })).SavedItemId!.Value;
        Assert.True((await sm.AddressGetForEditAsync(addressId)).IsCustomerDefault);
        Assert.Equal("jeanne@dupont.test", (await sm.ContactGetForEditAsync(contactId)).Email);

        var found = await sm.CustomerSearchAsync("dupont");
        Assert.Equal(id, Assert.Single(found.Items).Id);

        var read = await sm.CustomerGetForEditAsync(id);
        Assert.Equal("C-DUP", read.CustomerCode);
        Assert.Equal("Lyon", Assert.Single(read.Addresses).City);

        Assert.True((await sm.ContactDeleteAsync(contactId)).IsDeleted);
        Assert.True((await sm.CustomerDeleteAsync(id)).IsDeleted);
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
    public async Task A_customer_file_is_uploaded_saved_listed_and_downloaded_with_the_same_bytes()
    {
        var sm = client.ServiceManager;
        var dir = Directory.CreateTempSubdirectory().FullName;
        var bytes = Enumerable.Range(0, 50_000).Select(i => (byte)(i * 7)).ToArray();
        File.WriteAllBytes(Path.Combine(dir, "plan.pdf"), bytes);

        var zip = await sm.CompressElementsAsync(dir, new List<string> { "plan.pdf" }, dir);
        var blob = await sm.AppFileUploadAsync(zip, CancellationToken.None, 4096, null);
        Assert.NotNull(blob);
        var appFileId = (await sm.AppFileSaveAsync(blob, "plan", ".zip"))!.Value;

        var customerId = (await sm.CustomerSaveAsync(new BCustomerToEdit { Name = "Client fichiers" })).SavedItemId!.Value;
        await sm.SaveCustomerAppFileAsync(new BCustomerAppFileToEdit { Id = appFileId, CustomerId = customerId, Name = "plan", Extension = ".zip" });
        Assert.Equal("plan", (await sm.GetCustomerAppFileForEditAsync(customerId, appFileId)).Name);
        Assert.Single((await sm.GetCustomerAppFileSearchAsync(customerId, null, null)).Items);

        var downloaded = await sm.AppFileDownloadAsync(appFileId, "plan", dir, ".zip");
        var outDir = Path.Combine(dir, "out");
        Fenvanex.Framework.Net.Tools.ZipTools.ExtractZipFile(downloaded, outDir);
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(outDir, "plan.pdf")));

        Assert.True((await sm.DeleteCustomerAppFileAsync(customerId, appFileId)).IsDeleted);
    }
}
