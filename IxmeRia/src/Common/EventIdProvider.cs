namespace IxmeRia.Common
{
    /// <summary>
    /// Builds event ids as "scope.name", so ids of the same name from different scopes differ.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class EventIdProvider
    {
        private readonly string _scope;

        public EventIdProvider(string scope)
        {
            _scope = scope;
        }

        public string MakeEventId(string name)
        {
            return _scope + "." + name;
        }
    }
}
