/*
 * Plain data model of a Kontrahent with contact and address fields, timestamps, a row version and
 * its Licence list; the only logic is LicencjeUzyte, which is derived from that list.
 */
using System;
using System.Collections.Generic;

namespace Inwentaryzator.Data.Models
{
    public class Kontrahent
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public int LicencjeDostępne { get; set; }
        public string Kod { get; set; }
        public string Nazwa { get; set; }
        public string Nip { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public string Telefon { get; set; }
        public string Email { get; set; }
        public string KodPocztowy { get; set; }
        public string KodPocztowyExt { get; set; }
        public string Miejscowosc { get; set; }
        public string Poczta { get; set; }
        public string Gmina { get; set; }
        public string Powiat { get; set; }
        public string Wojewodztwo { get; set; }
        public string Kraj { get; set; }
        public string KrajKod { get; set; }
        public string Ulica { get; set; }
        public string NrDomu { get; set; }
        public string NrLokalu { get; set; }


        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
        /// <summary>
        /// Held as a raw byte array; nothing in this class reads or sets it.
        /// </summary>
        public byte[] RowVersion { get; set; }

        public List<Licence> Licencje { get; set; }
        /// <summary>
        /// Computed, not stored: it counts the Licencje list, and a null list gives 0 rather than
        /// an exception, so three loaded licences give 3 whatever LicencjeDostępne holds; nothing
        /// here compares the two values.
        /// </summary>
        public int LicencjeUzyte
        {
            get
            {
                return Licencje?.Count ?? 0;
            }
        }

        public Boolean AllowEmailFk { get; set; }
    }
}
