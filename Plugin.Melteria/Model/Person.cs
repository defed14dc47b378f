/*
 * Contact person row belonging to a Kund, with a title, one street address, three phone numbers,
 * mail and Skype. As in Kund, each private setter trims its value through FixString.
 * LoadCachedContacts turns the non-empty values into items of a person sub-contact.
 */
namespace Plugin.Melteria.Model
{
    ///<summary>
    /// Person
    /// Person entity.
    ///</summary>
    public class Person : GenericEntity<int>
    {
        // Fields
        private string _namn;
        /// <summary>
        /// Beff_Namn becomes the contact's Title.
        /// </summary>
        private string _beff_Namn;
        /// <summary>
        /// Gata is the single street line; without it the whole address, including Postnr, Ort and
        /// Land, is left out.
        /// </summary>
        private string _gata;
        private string _postnr;
        private string _ort;
        private string _land;
        /// <summary>
        /// TelArbete is added as the preferred work phone and TelHem as a home phone, while Mobil
        /// and Email get no flags.
        /// </summary>
        private string _telArbete;
        private string _telHem;
        private string _mobil;
        private string _email;
        /// <summary>
        /// Skype is loaded but not read when the contacts are built.
        /// </summary>
        private string _skype;

        // Properties
        public string Namn
        {
            get
            {
                return _namn;
            }
            private set
            {
                _namn = FixString(value);
            }
        }

        public string Beff_Namn
        {
            get
            {
                return _beff_Namn;
            }
            private set
            {
                _beff_Namn = FixString(value);
            }
        }

        public string Gata
        {
            get
            {
                return _gata;
            }
            private set
            {
                _gata = FixString(value);
            }
        }

        public string Postnr
        {
            get
            {
                return _postnr;
            }
            private set
            {
                _postnr = FixString(value);
            }
        }

        public string Ort
        {
            get
            {
                return _ort;
            }
            private set
            {
                _ort = FixString(value);
            }
        }

        public string Land
        {
            get
            {
                return _land;
            }
            private set
            {
                _land = FixString(value);
            }
        }

        public string TelArbete
        {
            get
            {
                return _telArbete;
            }
            private set
            {
                _telArbete = FixString(value);
            }
        }

        public string TelHem
        {
            get
            {
                return _telHem;
            }
            private set
            {
                _telHem = FixString(value);
            }
        }

        public string Mobil
        {
            get
            {
                return _mobil;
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
                return _email;
            }
            private set
            {
                _email = FixString(value);
            }
        }

        public string Skype
        {
            get
            {
                return _skype;
            }
            private set
            {
                _skype = FixString(value);
            }
        }
    }
}
