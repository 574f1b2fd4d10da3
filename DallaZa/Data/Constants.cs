using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DallaZa.Data
{
    public static class Constants
    {
        public static string AppVersion { get; set; } = AppInfo.Current.VersionString;
        public static readonly string DocumentsFilePath = $"{FileSystem.AppDataDirectory}/Documents";

        public enum FileType
        {
            AppUser,
            Sites,
        }

        /// <summary>
        /// Returns the day-of-week text for the given day index of a week starting on Saturday.
        /// </summary>
        public static string GetDayText(int day)
        {
            string returnDay = string.Empty;
            switch (day)
            {
                case 0:
                    returnDay = "SATURDAY";
                    break;
                case 1:
                    returnDay = "SUNDAY";
                    break;
                case 2:
                    returnDay = "MONDAY";
                    break;
                case 3:
                    returnDay = "TUESDAY";
                    break;
                case 4:
                    returnDay = "WEDNESDAY";
                    break;
                case 5:
                    returnDay = "THURSDAY";
                    break;
                case 6:
                    returnDay = "FRIDAY";
                    break;
                default:
                    break;
            }
            return returnDay;
        }
        public static DateTime GetStartDateOfWeek()
        {
            switch (DateTime.Now.DayOfWeek)
            {
                case DayOfWeek.Monday: return DateTime.Now.AddDays(-2);
                case DayOfWeek.Tuesday: return DateTime.Now.AddDays(-3);
                case DayOfWeek.Wednesday: return DateTime.Now.AddDays(-4);
                case DayOfWeek.Thursday: return DateTime.Now.AddDays(-5);
                case DayOfWeek.Friday: return DateTime.Now.AddDays(-6);
                case DayOfWeek.Sunday: return DateTime.Now.AddDays(-1);
                default: return DateTime.Now;
            }
        }

        public static StringContent SerializeForApi(object data, string[] ignoreProps)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new ApiIgnorePropertiesResolver(ignoreProps)
            };
            return new StringContent(
                JsonConvert.SerializeObject(data, settings),
                System.Text.Encoding.UTF8,
                "application/json"
            );
        }

        /// <summary>
        /// Create JsonSerializerOptions that excludes the given property names from serialization.
        /// Case-sensitive matcher: "Recipes" only hides Recipes, not recipes.
        /// </summary>
        public static JsonSerializerOptions CreateOptions(params string[] propertiesToIgnore)
        {
            // Set for O(1) lookups of the exact names to suppress when writing
            var ignoreSet = new HashSet<string>(propertiesToIgnore, StringComparer.Ordinal);

            // Configure a JsonTypeInfoResolver that mutates each property's ShouldSerialize 
            // to skip members whose names are in ignoreSet.
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(typeInfo =>
            {
                // Only inspect object-shaped types (skip arrays/primitives/dictionaries)
                if (typeInfo.Kind != JsonTypeInfoKind.Object)
                    return;

                foreach (var prop in typeInfo.Properties)
                {
                    // prop.Name is the JSON property name after applying naming policies
                    // compare exactly (case-sensitive)
                    if (ignoreSet.Contains(prop.Name))
                        // Override predicate so this property will never serialize
                        prop.ShouldSerialize = static (_, _) => false;
                }
            });

            // Build JsonSerializerOptions using that resolver.
            return new JsonSerializerOptions
            {
                TypeInfoResolver = resolver
            };
        }
    }
}
