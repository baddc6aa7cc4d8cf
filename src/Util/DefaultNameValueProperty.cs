/*
 * Holds one name and value string pair that Json.NET reads and writes under the lowercase keys
 * name and value.
 */
using System.Runtime.Serialization;

namespace Elmetro.Ef.Broker.Util
{
    using Newtonsoft.Json;

    [DataContract]
    public class DefaultNameValueProperty
    {
        private string name;
        private string value;

        public DefaultNameValueProperty( ) { }

        [JsonProperty( PropertyName = "name" )]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [JsonProperty( PropertyName = "value" )]
        public string Value
        {
            get
            {
                // In a getter, value names the field, while the setter below needs this.value
                // because value there is the incoming argument.
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
