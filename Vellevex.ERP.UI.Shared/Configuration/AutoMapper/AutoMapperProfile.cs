/*
 * Configures AutoMapper conversions in both directions between the DTO types and the UI model
 * types prefixed with B, with one map per direction for each type. One profile-wide rule keeps any
 * property named HasChanges out of every map. Several DTO-to-model maps ignore listed model
 * members, so the mapper leaves those untouched. The user and user-group maps add custom resolvers
 * for passwords and rights. All other maps toward the DTOs rely on plain name matching with no
 * extra configuration.
 */
using AutoMapper;
using Vellevex.ERP.UI.Shared.Model;
using DTO = Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Configuration.AutoMapper;

/// <summary>
/// All maps are recorded in the constructor, so they are registered once for each profile instance
/// that a mapper configuration adds.
/// </summary>
public class AutoMapperProfile : Profile
{
    public AutoMapperProfile()
    {
        // The filter applies to every map in this profile and in both directions, and it matches
        // by property name only. Mapping a DTO onto an existing model never overwrites the model's
        // HasChanges, and a model's HasChanges is never copied into a DTO. Any property given that
        // name on any type is skipped the same way.
        ShouldMapProperty = p => p.Name != "HasChanges";

        // Each type pair declares both directions explicitly, because AutoMapper does not infer a
        // reverse map. Removing either line makes mapping in that direction fail at run time with
        // a missing type map.
        CreateMap<DTO.AddressToEdit, Model.BAddressToEdit>();
        CreateMap<Model.BAddressToEdit, DTO.AddressToEdit>();

        CreateMap<DTO.ArticleInKitToEdit, Model.BArticleInKitToEdit>();
        CreateMap<Model.BArticleInKitToEdit, DTO.ArticleInKitToEdit>();

        CreateMap<DTO.ArticleInNomenclatureToEdit, Model.BArticleInNomenclatureToEdit>();
        CreateMap<Model.BArticleInNomenclatureToEdit, DTO.ArticleInNomenclatureToEdit>();

        CreateMap<DTO.ArticleToEdit, Model.BArticleToEdit>();
        CreateMap<Model.BArticleToEdit, DTO.ArticleToEdit>();

        CreateMap<DTO.ContactToEdit, Model.BContactToEdit>();
        CreateMap<Model.BContactToEdit, DTO.ContactToEdit>();

        CreateMap<DTO.CustomerToEdit, Model.BCustomerToEdit>();
        CreateMap<Model.BCustomerToEdit, DTO.CustomerToEdit>();

        // These four model members are never written from the DTO line. They keep what the target
        // model already holds, or their defaults on a newly created object. Ignoring them also
        // stops configuration validation from reporting them as unmapped.
        CreateMap<DTO.InvoiceLineToEdit, Model.BInvoiceLineToEdit>()
            .ForMember(o => o.LineLevelText, opt => opt.Ignore())
            .ForMember(o => o.IsIncludedInTotal, opt => opt.Ignore())
            .ForMember(o => o.TotalHTBeforeDiscount, opt => opt.Ignore())
            .ForMember(o => o.SelectedDocumentLineItem, opt => opt.Ignore());
        // The reverse map needs no ignores, since model members with no matching DTO property are
        // simply not read.
        CreateMap<Model.BInvoiceLineToEdit, DTO.InvoiceLineToEdit>();

        // The five totals are excluded from DTO-to-model mapping. Whatever values they show on the
        // model never come from this map.
        CreateMap<DTO.InvoiceToEdit, Model.BInvoiceToEdit>()
            .ForMember(o => o.TotalLines, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Discount, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Options, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Total, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_VAT, opt => opt.Ignore());
        CreateMap<Model.BInvoiceToEdit, DTO.InvoiceToEdit>();

        // UseNomenclatureColor is excluded, so a mapped kit keeps its current or default value for
        // it.
        CreateMap<DTO.KitToEdit, Model.BKitToEdit>()
            .ForMember(o => o.UseNomenclatureColor, opt => opt.Ignore());
        CreateMap<Model.BKitToEdit, DTO.KitToEdit>();

        // MaxQuantity is not filled when a movement article DTO is mapped, so its value on the
        // model must come from elsewhere.
        CreateMap<DTO.MovementArticleToEdit, Model.BMovementArticleToEdit>()
            .ForMember(o => o.MaxQuantity, opt => opt.Ignore());
        CreateMap<Model.BMovementArticleToEdit, DTO.MovementArticleToEdit>();

        CreateMap<DTO.MovementKitToEdit, Model.BMovementKitToEdit>();
        CreateMap<Model.BMovementKitToEdit, DTO.MovementKitToEdit>();

        CreateMap<DTO.MovementToEdit, Model.BMovementToEdit>();
        CreateMap<Model.BMovementToEdit, DTO.MovementToEdit>();

        CreateMap<DTO.NomenclatureToEdit, Model.BNomenclatureToEdit>();
        CreateMap<Model.BNomenclatureToEdit, DTO.NomenclatureToEdit>();

        CreateMap<DTO.PaymentModeToEdit, Model.BPaymentModeToEdit>();
        CreateMap<Model.BPaymentModeToEdit, DTO.PaymentModeToEdit>();

        // This uses the same four ignores as the invoice line map, plus the two conflict members,
        // so none of the six is set from the DTO.
        CreateMap<DTO.QuotationLineToEdit, Model.BQuotationLineToEdit>()
            .ForMember(o => o.LineLevelText, opt => opt.Ignore())
            .ForMember(o => o.IsIncludedInTotal, opt => opt.Ignore())
            .ForMember(o => o.TotalHTBeforeDiscount, opt => opt.Ignore())
            .ForMember(o => o.SelectedDocumentLineItem, opt => opt.Ignore())
            .ForMember(o => o.HasNomenclatureOrKitConflict, opt => opt.Ignore())
            .ForMember(o => o.ConflictType, opt => opt.Ignore());
        CreateMap<Model.BQuotationLineToEdit, DTO.QuotationLineToEdit>();

        CreateMap<DTO.QuotationToEdit, Model.BQuotationToEdit>()
            .ForMember(o => o.TotalLines, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Discount, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Options, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_Total, opt => opt.Ignore())
            .ForMember(o => o.TotalLines_VAT, opt => opt.Ignore());
        CreateMap<Model.BQuotationToEdit, DTO.QuotationToEdit>();

        CreateMap<DTO.ReservationArticleToEdit, Model.BReservationArticleToEdit>();
        CreateMap<Model.BReservationArticleToEdit, DTO.ReservationArticleToEdit>();

        CreateMap<DTO.ReservationKitToEdit, Model.BReservationKitToEdit>();
        CreateMap<Model.BReservationKitToEdit, DTO.ReservationKitToEdit>();

        CreateMap<DTO.ReservationToEdit, Model.BReservationToEdit>();
        CreateMap<Model.BReservationToEdit, DTO.ReservationToEdit>();

        CreateMap<DTO.RIBToEdit, Model.BRIBToEdit>();
        CreateMap<Model.BRIBToEdit, DTO.RIBToEdit>();

        // These four model-only members, including the password confirmation, are left as they are
        // when a user DTO is mapped in.
        CreateMap<DTO.UserToEdit, Model.BUserToEdit>()
            .ForMember(o => o.NewPasswordConfirm, opt => opt.Ignore())
            .ForMember(o => o.IsDomainUser, opt => opt.Ignore())
            .ForMember(o => o.IsStandaloneUser, opt => opt.Ignore())
            .ForMember(o => o.IsInactiveUser, opt => opt.Ignore());
        // NewPassword reaches the DTO only when NeedsNewPassword and IsNewPasswordOK are both
        // true. For example, NeedsNewPassword true with IsNewPasswordOK false sends null, and
        // NeedsNewPassword false sends null whatever the model's new password holds. Every other
        // member maps by name.
        CreateMap<Model.BUserToEdit, DTO.UserToEdit>()
            .ForMember(o => o.NewPassword, opt => opt.MapFrom((src, dest) =>
                src.NeedsNewPassword && src.IsNewPasswordOK ?
                src.NewPassword : null));

        // AppRights is rebuilt on every mapping rather than copied. A new ApplicationRights is
        // created through its string-typed constructor, which the cast on null selects among
        // overloads, and then Set is called with the DTO's Rights string. Has_WebAccessToAllEvents
        // is ignored in this direction.
        CreateMap<DTO.UserGroupToEdit, Model.BUserGroupToEdit>()
            .ForMember(o => o.AppRights, opt => opt.MapFrom((src, dest) =>
            {
                var rights = new DTO.ApplicationRights((string)null);
                rights.Set(src.Rights);
                return rights;
            }))
            .ForMember(o => o.Has_WebAccessToAllEvents, opt => opt.Ignore());
        // Rights becomes the result of ToString on AppRights. When AppRights is null, the
        // null-conditional operator yields a null Rights instead of throwing.
        CreateMap<Model.BUserGroupToEdit, DTO.UserGroupToEdit>()
            .ForMember(o => o.Rights, opt => opt.MapFrom((src, dest) =>
                src.AppRights?.ToString()));

        CreateMap<DTO.VATRateToEdit, Model.BVATRateToEdit>();
        CreateMap<Model.BVATRateToEdit, DTO.VATRateToEdit>();

        CreateMap<DTO.VehicleToEdit, Model.BVehicleToEdit>();
        CreateMap<Model.BVehicleToEdit, DTO.VehicleToEdit>();

        CreateMap<DTO.FuelCostToEdit, Model.BFuelCostToEdit>();
        CreateMap<Model.BFuelCostToEdit, DTO.FuelCostToEdit>();

        CreateMap<DTO.StaffToEdit, Model.BStaffToEdit>();
        CreateMap<Model.BStaffToEdit, DTO.StaffToEdit>();

        CreateMap<DTO.StaffProfileToEdit, Model.BStaffProfileToEdit>();
        CreateMap<Model.BStaffProfileToEdit, DTO.StaffProfileToEdit>();

        CreateMap<DTO.StaffProfileInNomenclatureToEdit, Model.BStaffProfileInNomenclatureToEdit>();
        CreateMap<Model.BStaffProfileInNomenclatureToEdit, DTO.StaffProfileInNomenclatureToEdit>();

        CreateMap<DTO.VehicleInNomenclatureToEdit, Model.BVehicleInNomenclatureToEdit>();
        CreateMap<Model.BVehicleInNomenclatureToEdit, DTO.VehicleInNomenclatureToEdit>();

        CreateMap<DTO.OtherCostToEdit, Model.BOtherCostToEdit>();
        CreateMap<Model.BOtherCostToEdit, DTO.OtherCostToEdit>();

        CreateMap<DTO.StaffProfileCostToEdit, Model.BStaffProfileCostToEdit>();
        CreateMap<Model.BStaffProfileCostToEdit, DTO.StaffProfileCostToEdit>();

        CreateMap<DTO.LunchCostToEdit, Model.BLunchCostToEdit>();
        CreateMap<Model.BLunchCostToEdit, DTO.LunchCostToEdit>();

        CreateMap<DTO.PrintSettingToEdit, Model.BPrintSettingToEdit>();
        CreateMap<Model.BPrintSettingToEdit, DTO.PrintSettingToEdit>();

        CreateMap<DTO.MarginRateToEdit, Model.BMarginRateToEdit>();
        CreateMap<Model.BMarginRateToEdit, DTO.MarginRateToEdit>();

        CreateMap<DTO.KilometerRateToEdit, Model.BKilometerRateToEdit>();
        CreateMap<Model.BKilometerRateToEdit, DTO.KilometerRateToEdit>();

        CreateMap<DTO.AppFileToEdit, Model.BAppFileToEdit>();
        CreateMap<Model.BAppFileToEdit, DTO.AppFileToEdit>();

        CreateMap<DTO.ArticleAppFileToEdit, Model.BArticleAppFileToEdit>();
        CreateMap<Model.BArticleAppFileToEdit, DTO.ArticleAppFileToEdit>();

        CreateMap<DTO.NomenclatureAppFileToEdit, Model.BNomenclatureAppFileToEdit>();
        CreateMap<Model.BNomenclatureAppFileToEdit, DTO.NomenclatureAppFileToEdit>();

        CreateMap<DTO.CustomerAppFileToEdit, Model.BCustomerAppFileToEdit>();
        CreateMap<Model.BCustomerAppFileToEdit, DTO.CustomerAppFileToEdit>();

        CreateMap<DTO.GeneralAppFileToEdit, Model.BGeneralAppFileToEdit>();
        CreateMap<Model.BGeneralAppFileToEdit, DTO.GeneralAppFileToEdit>();

        CreateMap<DTO.QuotationAppFileToEdit, Model.BQuotationAppFileToEdit>();
        CreateMap<Model.BQuotationAppFileToEdit, DTO.QuotationAppFileToEdit>();

        CreateMap<DTO.NumberingToEdit, Model.BNumberingToEdit>();
        CreateMap<Model.BNumberingToEdit, DTO.NumberingToEdit>();

        CreateMap<DTO.ArticleCategoryToEdit, Model.BArticleCategoryToEdit>();
        CreateMap<Model.BArticleCategoryToEdit, DTO.ArticleCategoryToEdit>();

        CreateMap<DTO.CustomerCategoryToEdit, Model.BCustomerCategoryToEdit>();
        CreateMap<Model.BCustomerCategoryToEdit, DTO.CustomerCategoryToEdit>();

        CreateMap<DTO.ManifestationTypeToEdit, Model.BManifestationTypeToEdit>();
        CreateMap<Model.BManifestationTypeToEdit, DTO.ManifestationTypeToEdit>();

        CreateMap<DTO.QuotationSpecificAppFileToEdit, Model.BQuotationSpecificAppFileToEdit>();
        CreateMap<Model.BQuotationSpecificAppFileToEdit, DTO.QuotationSpecificAppFileToEdit>();

        CreateMap<DTO.InvoiceSettingsToEdit, Model.BInvoiceSettingsToEdit>();
        CreateMap<Model.BInvoiceSettingsToEdit, DTO.InvoiceSettingsToEdit>();

        CreateMap<DTO.InvoiceAppFileToEdit, Model.BInvoiceAppFileToEdit>();
        CreateMap<Model.BInvoiceAppFileToEdit, DTO.InvoiceAppFileToEdit>();

        CreateMap<DTO.InvoiceSpecificAppFileToEdit, Model.BInvoiceSpecificAppFileToEdit>();
        CreateMap<Model.BInvoiceSpecificAppFileToEdit, DTO.InvoiceSpecificAppFileToEdit>();

        CreateMap<DTO.RegulationToEdit, Model.BRegulationToEdit>();
        CreateMap<Model.BRegulationToEdit, DTO.RegulationToEdit>();

        // QuotationsSignedAmount is not filled from the DTO, so the budget model keeps its current
        // or default value for it.
        CreateMap<DTO.BudgetToEdit, Model.BBudgetToEdit>()
            .ForMember(o => o.QuotationsSignedAmount, opt => opt.Ignore());
        CreateMap<Model.BBudgetToEdit, DTO.BudgetToEdit>();

        CreateMap<DTO.BudgetYearToEdit, Model.BBudgetYearToEdit>();
        CreateMap<Model.BBudgetYearToEdit, DTO.BudgetYearToEdit>();

        CreateMap<DTO.InvoiceDunningSettingsToEdit, Model.BInvoiceDunningSettingsToEdit>();
        CreateMap<Model.BInvoiceDunningSettingsToEdit, DTO.InvoiceDunningSettingsToEdit>();

        // Id is ignored only in this direction. Mapping a dunning DTO onto an existing model keeps
        // the model's Id, and a newly created model gets the default Id. The reverse map has no
        // such ignore.
        CreateMap<DTO.InvoiceDunningToEdit, Model.BInvoiceDunningToEdit>()
            .ForMember(o => o.Id, opt => opt.Ignore());
        CreateMap<Model.BInvoiceDunningToEdit, DTO.InvoiceDunningToEdit>();

        CreateMap<DTO.QuotationReportToEdit, Model.BQuotationReportToEdit>();
        CreateMap<Model.BQuotationReportToEdit, DTO.QuotationReportToEdit>();

        CreateMap<DTO.KitInUseToEdit, Model.BKitInUseToEdit>();
        CreateMap<Model.BKitInUseToEdit, DTO.KitInUseToEdit>();
    }
}
