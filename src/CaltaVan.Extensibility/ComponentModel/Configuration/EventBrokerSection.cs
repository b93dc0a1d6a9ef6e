/*
 * Declares a class with no members and no base class.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class EventBrokerSection
    {
    }
}
