namespace Plugin.Melteria.Model
{
    ///<summary>
    /// GenericEntity
    /// Base Entity, all classes (tables) inhertits this class
    ///</summary>
    public abstract class GenericEntity<TId>
    {
        /// <summary>
        /// Assigned only by the entity itself or a subclass, so the id read back from the database
        /// is never changed from outside.
        /// </summary>
        public TId RecId { get; protected set; }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != this.GetType())
            {
                return false;
            }
            // Two entities of the same type are equal when their id hashes match, so entities that
            // are still transient fall back to identity.
            return other.GetHashCode().Equals(this.GetHashCode());
        }

        public override int GetHashCode()
        {
            return RecId != null ? RecId.GetHashCode() : base.GetHashCode();
        }

        /// <summary>
        /// Removes whitespaces of a string.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        protected string FixString(string input)
        {
            // Throws on a null input, so every setter that calls this needs a non-null column
            // value.
            return input.Trim();
        }
    }
}
