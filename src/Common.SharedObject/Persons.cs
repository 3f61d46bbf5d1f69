/*
 * Shared model types: an empty evaluated element, plus a person and a role entity that each hold a
 * string Id.
 */
namespace Common.SharedObject
{
    public class EvaluateElement
    {
    }
}

namespace Common.SharedObject.Persons
{
    public class Person
    {
        public string Id { get; set; }
    }
}

namespace Common.SharedObject.PersonBases
{
    public class RoleEntity
    {
        public string Id { get; set; }
    }
}
