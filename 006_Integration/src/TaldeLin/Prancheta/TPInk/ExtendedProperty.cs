/*
 * Links an integer value to a Guid id and serializes both by hand. The id is written as a string
 * and parsed back on read, and each field is read in its own try so a missing or bad entry doesn't
 * stop the other.
 */
using System;
using System.Runtime.Serialization;

namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class ExtendedProperty : ISerializable
    {
        public int Data {get; set;}
        public Guid Id { get; set; }
        public ExtendedProperty() { }
        public ExtendedProperty(SerializationInfo info, StreamingContext context)
        {
            //Get the set of serialized members back from the SerializationInfo
            try
            {
                Data = ((int)info.GetValue("Data", typeof(int)));
            }
            catch
            {
            }
            try
            {
                // A missing or unparsable "Id" falls back to a default-constructed Guid rather
                // than failing the object.
                Id = new Guid(((string)info.GetValue("Id", typeof(string))));
            }
            catch
            {
                Id = new Guid();
            }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The Guid goes out as its string form, matching the string parse in the
            // deserialization constructor.
            info.AddValue("Id", Id.ToString());
            info.AddValue("Data", Data);
        }
    }
}
