/*
 * Looks up localized strings from a ResourceManager and keeps every StringResource it hands out,
 * so SetCultureInfo can refresh all their Value fields for a new culture. The constructor
 * publishes the object as the static Instance, so the most recently constructed loader is the one
 * reachable there.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace LastVersionUA.Converters
{
    public class ResourceLoader
    {
        private readonly ResourceManager manager;

        private CultureInfo cultureInfo;

        private readonly List<StringResource> resources = new List<StringResource>();

        public static ResourceLoader Instance { get; private set; }

        public ResourceLoader(ResourceManager resourceManager)
        {
            manager = resourceManager;
            Instance = this;
            cultureInfo = CultureInfo.CurrentUICulture;
        }

        public StringResource this[string key] => GetString(key);

        public StringResource GetString(string resourceName)
        {
            var value = manager.GetString(resourceName, cultureInfo);
            var resource = new StringResource(resourceName, value);
            // Each lookup appends a new entry, even for a key already requested. The list grows
            // with every call, and each duplicate is refreshed separately on a culture change.
            resources.Add(resource);
            return resource;
        }

        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            this.cultureInfo = cultureInfo;

            foreach (var resource in resources)
            {
                resource.Value = manager.GetString(resource.Key, cultureInfo);
            }
        }
    }
}
