using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace EvbeDex.Events
{
    /// <summary>
    /// Writes hooks to an XML file and reads them back.
    /// </summary>
    public static class XmlSerializer
    {
        /// <summary>
        /// Writes the hooks to the file, making its folder when it is missing.
        /// </summary>
        public static void SerializeHooksToDisk(List<EventHook> hooks, string filename)
        {
            XElement root = new XElement("EventHooks");
            foreach (EventHook hook in hooks)
            {
                XElement element = new XElement("Hook",
                    new XAttribute("guid", hook.Guid ?? ""),
                    new XAttribute("name", hook.Name ?? ""),
                    new XAttribute("event", hook.EventGuid),
                    new XAttribute("eventGroup", hook.EventGroup ?? ""),
                    new XAttribute("groupID", hook.GroupID ?? ""),
                    new XAttribute("owner", hook.Owner ?? ""),
                    new XAttribute("repeating", hook.Repeating),
                    new XAttribute("repeatFrequency", hook.RepeatFrequency.Ticks));
                foreach (EventCondition condition in hook.GetConditionsClone())
                {
                    element.Add(new XElement("Condition",
                        new XAttribute("type", condition.GetType().FullName),
                        new XAttribute("description", condition.DescriptionResourceId ?? ""),
                        new XAttribute("key", condition.Key ?? ""),
                        new XAttribute("value1", condition.Value1Text ?? ""),
                        new XAttribute("value2", condition.Value2Text ?? ""),
                        new XAttribute("condition", condition.ConditionType ?? "")));
                }
                foreach (EventAction action in hook.GetActionsClone())
                {
                    XElement actionElement = new XElement("Action",
                        new XAttribute("key", action.Key ?? ""),
                        new XAttribute("resource", action.ResourceID ?? ""),
                        new XAttribute("guid", action.Guid ?? ""),
                        new XAttribute("constrained", action.Constrained),
                        new XAttribute("constraintKey", action.ConstraintKey ?? ""),
                        new XAttribute("constraintFrequency", action.ConstraintFrequency.Ticks));
                    foreach (ActionInput input in action.Inputs)
                    {
                        actionElement.Add(new XElement("Input",
                            new XAttribute("description", input.DescriptionResourceId ?? ""),
                            new XAttribute("key", input.Key ?? ""),
                            new XAttribute("value", input.Value ?? ""),
                            new XAttribute("hidden", input.Hidden)));
                    }
                    element.Add(actionElement);
                }
                root.Add(element);
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(folder);
            root.Save(filename);
        }

        /// <summary>
        /// Adds the hooks stored in the file to the given set; a missing file adds none. Hooks have
        /// no owner filter here, so the owner list narrows nothing.
        /// </summary>
        public static void DeserializeHooksFromDisk(string filename, List<int> owners, ref EventManagerHooks hooks)
        {
            if (!File.Exists(filename))
                return;

            foreach (XElement element in XElement.Load(filename).Elements("Hook"))
            {
                EventHook hook = new EventHook();
                hook.Guid = (string)element.Attribute("guid");
                hook.Name = (string)element.Attribute("name");
                hook.EventGuid = (int)element.Attribute("event");
                hook.EventGroup = (string)element.Attribute("eventGroup");
                hook.GroupID = (string)element.Attribute("groupID");
                hook.Owner = (string)element.Attribute("owner");
                hook.Repeating = (bool)element.Attribute("repeating");
                hook.RepeatFrequency = TimeSpan.FromTicks((long)element.Attribute("repeatFrequency"));

                List<EventCondition> conditions = new List<EventCondition>();
                foreach (XElement c in element.Elements("Condition"))
                {
                    conditions.Add(EventCondition.ConditionFactory((string)c.Attribute("type"), (string)c.Attribute("description"), (string)c.Attribute("key"),
                        (string)c.Attribute("value1"), (string)c.Attribute("value2"), (string)c.Attribute("condition")));
                }
                hook.SetConditions(conditions);

                List<EventAction> actions = new List<EventAction>();
                foreach (XElement a in element.Elements("Action"))
                {
                    EventAction action = new EventAction((string)a.Attribute("key"), (string)a.Attribute("resource"));
                    action.Guid = (string)a.Attribute("guid");
                    action.Constrained = (bool)a.Attribute("constrained");
                    action.ConstraintKey = (string)a.Attribute("constraintKey");
                    action.ConstraintFrequency = TimeSpan.FromTicks((long)a.Attribute("constraintFrequency"));
                    foreach (XElement i in a.Elements("Input"))
                        action.Inputs.Add(new ActionInput((string)i.Attribute("description"), (string)i.Attribute("key"), (string)i.Attribute("value"), (bool)i.Attribute("hidden")));
                    actions.Add(action);
                }
                hook.SetActions(actions);

                hooks.Hooks.Add(hook);
            }
        }
    }
}
