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
            // Two entities of the same type are equal when their ids match; entities that are
            // still transient (default id) are equal only to themselves.
            return !Equals(RecId, default(TId)) && RecId.Equals(((GenericEntity<TId>)other).RecId);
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
