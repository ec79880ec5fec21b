// Stand-in for the Soomla billing SDK's core (namespace Soomla): a billing service that is not rebuilt here.
namespace Soomla
{
    // Base of the store's items: a name, a description and an id.
    public abstract class SoomlaEntity
    {
        public string Name;
        public string Description;
        protected string _id;

        protected SoomlaEntity(string name, string description, string id)
        {
            Name = name;
            Description = description;
            _id = id;
        }
    }
}
