/*
 * Turns values into JSON and stores them as resource content files, or reads them back, using a
 * new AssemblyResourceService on each call. Reading checks loose files first and then embedded
 * manifest resources.
 */
namespace zalrator.AppLoader.Services
{
    public class JsonService
    {
        public void JsonSerializerFile<T>(string file, T value)
        {
            var resource = new AssemblyResourceService();
            resource.SetContentFile(file, JsonSerializer(value));
        }

        public T JsonDeserializeFile<T>(string file)
        {
            var resource = new AssemblyResourceService();
            var content = resource.GetContentFile(file);
            // When no file or resource is found the result is default(T): null for reference types
            // and zero for value types.
            if (content == null) return default;
            return JsonDeserialize<T>(content);
        }

        public string JsonSerializer<T>(T value)
        {
            return value.ToJson();
        }

        public T JsonDeserialize<T>(string content)
        {
            return content.FromJson<T>();
        }
    }
}
