namespace PhonePlugin.Easy.Exception
{
    /// <summary> Exception specific for the phone plugin easy addon. </summary>
    [System.Serializable]
    public class EasyException : System.Exception
    {
        /// <summary> Default
        /// ctor
        /// </summary>
        public EasyException()
        {
        }
        /// <summary> Ctor with a simple message </summary>
        /// <param name="message"> Your message </param>
        public EasyException(string message)
            : base(message) { }
        /// <summary> Ctor with a messsage and an exception where
        /// this exception is based on.
        /// </summary>
        /// <param name="message"> Sysnopsis of the error </param>
        /// <param name="inner"> Inner exception </param>
        public EasyException(string message, System.Exception inner) :
            base(message, inner) { }
        /// <summary> Deserialization constructor </summary>
        /// <param name="info"> Data object that
        /// holds serialized data</param>
        /// <param name="context"> Streaming context </param>
        protected EasyException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
