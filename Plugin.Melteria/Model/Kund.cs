/*
 * Company row as read through NHibernate: a postal address, a second B-prefixed address, phones,
 * mail, web and the related Person rows. Each string property's private setter passes the value
 * through FixString, so stored values are trimmed. Melteria.LoadCachedContacts relies on that when
 * it skips empty values and builds address lines.
 */
using System.Collections.Generic;

namespace Plugin.Melteria.Model
{
    ///<summary>
    /// Company
    /// Company entity.
    ///</summary>
    public class Kund : GenericEntity<int>
    {
        // Fields
        string _namn;
        /// <summary>
        /// Postadress, Postadress2, Postadress3, Postnr and Postort make up the postal address;
        /// LoadCachedContacts writes it only when Postadress is non-empty.
        /// </summary>
        string _postadress;
        string _postadress2;
        string _postadress3;
        string _postnr;
        string _postort;
        /// <summary>
        /// The B-prefixed fields form a second address with its own postal code and town but no
        /// country field of its own.
        /// </summary>
        string _bAdress;
        string _bAdress2;
        string _bAdress3;
        string _bPostnr;
        string _bOrt;
        /// <summary>
        /// Land is the only country column and is used for both address blocks.
        /// </summary>
        string _land;
        string _tel;
        string _mobil;
        string _email;
        string _web;
        /// <summary>
        /// Skype and Orgnr are loaded and trimmed, but LoadCachedContacts turns neither into a
        /// contact item.
        /// </summary>
        string _skype;
        string _orgnr;

        /// <summary>
        /// Unlike the other string columns, Kundnr is an auto property, so its value is kept
        /// without trimming.
        /// </summary>
        public string Kundnr { get; private set; }

        // Properties
        public string Namn
        {
            get
            {
                return this._namn;
            }
            private set
            {
                this._namn = this.FixString(value);
            }
        }

        public string Postadress
        {
            get
            {
                return this._postadress;
            }
            private set
            {
                _postadress = FixString(value);
            }
        }

        public string Postadress2
        {
            get
            {
                return this._postadress2;
            }
            private set
            {
                _postadress2 = FixString(value);
            }
        }

        public string Postadress3
        {
            get
            {
                return this._postadress3;
            }
            private set
            {
                _postadress3 = FixString(value);
            }
        }

        public string Postnr
        {
            get
            {
                return this._postnr;
            }
            private set
            {
                _postnr = FixString(value);
            }
        }

        public string Postort
        {
            get
            {
                return this._postort;
            }
            private set
            {
                _postort = FixString(value);
            }
        }

        public string BAdress
        {
            get
            {
                return this._bAdress;
            }
            private set
            {
                _bAdress = FixString(value);
            }
        }

        public string BAdress2
        {
            get
            {
                return this._bAdress2;
            }
            private set
            {
                _bAdress2 = FixString(value);
            }
        }

        public string BAdress3
        {
            get
            {
                return this._bAdress3;
            }
            private set
            {
                _bAdress3 = FixString(value);
            }
        }

        public string BPostnr
        {
            get
            {
                return this._bPostnr;
            }
            private set
            {
                _bPostnr = FixString(value);
            }
        }

        public string BOrt
        {
            get
            {
                return this._bOrt;
            }
            private set
            {
                _bOrt = FixString(value);
            }
        }

        public string Land
        {
            get
            {
                return this._land;
            }
            private set
            {
                _land = FixString(value);
            }
        }

        /// <summary>
        /// Tel becomes the company's preferred work phone, Mobil a work mobile, Email the preferred
        /// work mail and Web a link without flags.
        /// </summary>
        public string Tel
        {
            get
            {
                return this._tel;
            }
            private set
            {
                _tel = FixString(value);
            }
        }

        public string Mobil
        {
            get
            {
                return this._mobil;
            }
            private set
            {
                _mobil = FixString(value);
            }
        }

        public string Email
        {
            get
            {
                return this._email;
            }
            private set
            {
                _email = FixString(value);
            }
        }

        public string Web
        {
            get
            {
                return this._web;
            }
            private set
            {
                _web = FixString(value);
            }
        }

        public string Skype
        {
            get
            {
                return this._skype;
            }
            private set
            {
                _skype = FixString(value);
            }
        }

        public string Orgnr
        {
            get
            {
                return this._orgnr;
            }
            private set
            {
                _orgnr = FixString(value);
            }
        }

        /// <summary>
        /// Persons belonging to this company; LoadCachedContacts iterates them while its session is
        /// open and adds each as a sub-contact of the company.
        /// </summary>
        public ISet<Person> Kontakter { get; private set; }
    }
}
