using System.Collections.Generic;

namespace RalneRo.Domain.Model
{
    /// <summary>
    /// Base of the entities kept by NHibernate. Two entities of one type are equal when both have
    /// an id and the ids match; a transient entity (no id yet) equals only itself.
    /// </summary>
    public abstract class GenericEntity<TId>
    {
        public TId Id { get; protected set; }

        private bool IsTransient
        {
            get { return EqualityComparer<TId>.Default.Equals(Id, default(TId)); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as GenericEntity<TId>;
            if (ReferenceEquals(this, other))
                return true;
            if (other == null || other.GetType() != GetType() || IsTransient || other.IsTransient)
                return false;
            return Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return IsTransient ? base.GetHashCode() : Id.GetHashCode();
        }
    }
}
