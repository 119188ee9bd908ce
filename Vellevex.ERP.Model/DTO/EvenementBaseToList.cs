/*
 * Exposes one event row, keyed by its quotation, and works out its dates and delivery fields from
 * raw data filled in by the loader. The start and end dates merge the assembly, show and
 * preparation dates into one span. Delivery_Simple strips the zip code and city from the delivery
 * header text, and the two search links URL-encode that header for map apps. None of the derived
 * properties cache anything, so each one reflects the current field values every time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Vellevex.ERP.Model.Enum;

namespace Vellevex.ERP.Model.DTO
{
    public abstract class EvenementBaseToList : ObjectWithId
    {
        /// <summary>
        /// Reads and writes QuotationId directly, so an event row's identifier is always its
        /// quotation's identifier.
        /// </summary>
        public int Id
        {
            get => QuotationId; set => QuotationId = value;
        }

        public int QuotationId { get; set; }
        public string QuotationNumber { get; set; }
        public QuotationState? State { get; set; }
        public DateTime? StateDate { get; set; }
        public decimal? QuotationTotalHT { get; set; }
        public int? ManifestationTypeId { get; set; }
        public string ManifestationType_Intitule { get; set; }
        public DateTime? ManifestationDebut { get; set; }
        public DateTime? ManifestationFin { get; set; }
        public List<DateTime> Preparations { get; set; }
        /// <summary>
        /// True only when the list exists and holds at least one date; the same rule applies to
        /// HasMontages and HasDemontages.
        /// </summary>
        public Boolean HasPreparations { get => Preparations != null && Preparations.Count > 0; }
        public List<DateTime> Montages { get; set; }
        public Boolean HasMontages { get => Montages != null && Montages.Count > 0; }
        public List<DateTime> Demontages { get; set; }
        public Boolean HasDemontages { get => Demontages != null && Demontages.Count > 0; }

        /// <summary>
        /// Earliest assembly date, or null when the list is null or empty; DemontageFin below takes
        /// the latest teardown date the same way.
        /// </summary>
        public DateTime? MontageDebut
        {
            get => Montages is not null && Montages.Count > 0 ? Montages.Min() : (DateTime?)null;
        }

        public DateTime? DemontageFin
        {
            get => Demontages is not null && Demontages.Count > 0 ? Demontages.Max() : (DateTime?)null;
        }

        /// <summary>
        /// Takes the minimum of three sources: the first assembly day, the show start (both cut to
        /// midnight), and every preparation date, used with its time of day. Example: assembly on
        /// day 5, show on day 7, preparations on days 3 and 6 gives day 3. Returns null only when
        /// all three sources are empty.
        /// </summary>
        public DateTime? EvenementStartDate
        {
            get
            {
                List<DateTime> dates = new List<DateTime>();
                if (MontageDebut.HasValue)
                    dates.Add(MontageDebut.Value.Date);

                if (ManifestationDebut.HasValue)
                    dates.Add(ManifestationDebut.Value.Date);

                if (Preparations != null)
                    dates.AddRange(Preparations);

                if (dates.Count > 0)
                    return dates.Min();
                else
                    return null;
            }
        }

        /// <summary>
        /// Mirror of EvenementStartDate but takes the maximum. Preparation dates count here too, so
        /// a preparation after the teardown moves the end date forward.
        /// </summary>
        public DateTime? EvenementEndDate
        {
            get
            {
                List<DateTime> dates = new List<DateTime>();
                if (DemontageFin.HasValue)
                    dates.Add(DemontageFin.Value.Date);

                if (ManifestationFin.HasValue)
                    dates.Add(ManifestationFin.Value.Date);

                if (Preparations != null)
                    dates.AddRange(Preparations);

                if (dates.Count > 0)
                    return dates.Max();
                else
                    return null;
            }
        }
        public string Entete_Delivery { get; set; }
        /// <summary>
        /// Removes the first occurrence of the city and then of the zip code from the header, and
        /// then trims. Example: header "12 rue X" + newline + "75001 Paris", zip 75001, city Paris
        /// gives "12 rue X". A null header yields an empty string.
        /// </summary>
        public string Delivery_Simple
        {
            get
            {
                string delivery = Entete_Delivery == null ? string.Empty : Entete_Delivery;
                if (!string.IsNullOrWhiteSpace(Delivery_City) && delivery.Contains(Delivery_City))
                {
                    int cityIndex = delivery.IndexOf(Delivery_City);
                    if (cityIndex >= 0)
                        delivery = delivery.Remove(cityIndex, Delivery_City.Length);

                }
                if (!string.IsNullOrWhiteSpace(Delivery_ZipCode) && delivery.Contains(Delivery_ZipCode))
                {
                    int zipCodeIndex = delivery.IndexOf(Delivery_ZipCode);
                    if (zipCodeIndex >= 0)
                        delivery = delivery.Remove(zipCodeIndex, Delivery_ZipCode.Length);
                }
                delivery = delivery.Trim();
                return delivery;
            }
        }
        public int? AddressId_Delivery { get; set; }
        public string Delivery_ZipCode { get; set; }
        public string Delivery_City { get; set; }
        public string AddressToDisplay
        {
            // A null zip code or city becomes empty text, so the result is at least a single
            // space.
            get => Delivery_ZipCode + " " + Delivery_City;
        }
        public string CustomerDelivery_Name { get; set; }
        public string CustomerDelivery_CustomerCode { get; set; }
        public List<EvenementDetailToList> Details { get; set; }

        public string GeoSearchUri => CreateGeoDeliveryUri();

        public string GoogleMapsSearchUri => CreateGoogleMapsDeliveryUri();

        /// <summary>
        /// Returns bare "geo:" when there is no header. Otherwise it returns "geo:0,0?q=" followed
        /// by the header, with line breaks turned into spaces and then URL-encoded, so the map app
        /// searches by text.
        /// </summary>
        private string CreateGeoDeliveryUri()
        {
            string deliverySearch = "geo:";
            if (!string.IsNullOrWhiteSpace(Entete_Delivery))
            {
                string address = HttpUtility.UrlEncode(this.Entete_Delivery.Replace(Environment.NewLine, " "));
                deliverySearch += "0,0?q=" + address;
            }
            return deliverySearch;
        }
        /// <summary>
        /// Same encoding as the geo link, but on the Google Maps web address; with no header it
        /// returns the plain maps URL with no query.
        /// </summary>
        private string CreateGoogleMapsDeliveryUri()
        {
            string deliverySearch = "https://www.google.com/maps";
            if (!string.IsNullOrWhiteSpace(Entete_Delivery))
            {
                deliverySearch += "?q=";
                string address = HttpUtility.UrlEncode(this.Entete_Delivery.Replace(Environment.NewLine, " "));
                deliverySearch += address;
            }
            return deliverySearch;
        }
    }
}
