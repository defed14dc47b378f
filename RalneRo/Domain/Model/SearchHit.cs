namespace RalneRo.Domain.Model
{
    /// <summary>
    /// A contact container found by a search, with its relevance.
    /// </summary>
    public class SearchHit
    {
        public SearchHit(int relevance, ContactContainer contactContainer)
        {
            Relevance = relevance;
            ContactContainer = contactContainer;
        }

        public int Relevance { get; private set; }

        public ContactContainer ContactContainer { get; private set; }
    }
}
