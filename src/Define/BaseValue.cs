/*
 * Abstract contract for values that transform a float and load themselves from a table entry.
 */
using Newtonsoft.Json.Linq;
using ProtoBuf;

namespace Define
{
    public abstract class BaseValue
    {
        public abstract float GetValue(float value);

        public abstract void SetValueFromTable(string TableName,string PropertyName, string ID);
    }
}
