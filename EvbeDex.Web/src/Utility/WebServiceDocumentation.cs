using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.Services;
using EvbeDex.Common.ExtensionMethods;

namespace EvbeDex.Web.Utility
{
    /// <summary>
    /// Writes the HTML reference of web services from their attributes: the service's
    /// [WebService] description, each [WebMethod] with its description, its parameters
    /// ([WebMethodInput] on the method, or a WebServiceDescription on the parameter) and what it
    /// returns, then every type of the assembly that the methods take or give, with its fields
    /// and properties as their WebServiceDescription tells them. Descriptions are written as they
    /// stand, so their own markup (lists of possible values) shows; names are encoded.
    /// </summary>
    public static class WebServiceDocumentation
    {
        /// <summary>
        /// serviceTypes are the services to describe; null takes every class of the assembly whose
        /// [WebService] carries a description (the services meant for outside callers). Each
        /// service links to baseUrl + its class name + ".asmx".
        /// </summary>
        public static string GenerateDocumentation(Assembly assembly, string baseUrl, Type[] serviceTypes)
        {
            if (serviceTypes == null)
                serviceTypes = assembly.GetTypes().Where(t => t.IsClass && !string.IsNullOrEmpty(ServiceAttribute(t)?.Description)).ToArray();

            var sb = new StringBuilder();
            var types = new List<Type>();
            foreach (Type service in serviceTypes.OrderBy(t => t.Name))
            {
                string url = baseUrl + service.Name + ".asmx";
                sb.AppendFormat("<h2 id=\"svc-{0}\"><a href=\"{1}\">{0}</a></h2>", Encode(service.Name), HttpUtility.HtmlAttributeEncode(url));
                string serviceDescription = ServiceAttribute(service)?.Description;
                if (!string.IsNullOrEmpty(serviceDescription))
                    sb.AppendFormat("<p>{0}</p>", serviceDescription);

                var methods = service.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                    .Where(m => m.GetCustomAttributes(typeof(WebMethodAttribute), true).Length > 0)
                    .OrderBy(m => m.Name);
                foreach (MethodInfo method in methods)
                {
                    var webMethod = (WebMethodAttribute)method.GetCustomAttributes(typeof(WebMethodAttribute), true)[0];
                    sb.AppendFormat("<h3 id=\"m-{0}-{1}\">{1}</h3>", Encode(service.Name), Encode(method.Name));
                    if (!string.IsNullOrEmpty(webMethod.Description))
                        sb.AppendFormat("<p>{0}</p>", webMethod.Description);

                    var inputs = method.GetCustomAttributes(typeof(WebMethodInputAttribute), true).Cast<WebMethodInputAttribute>().ToList();
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length > 0)
                    {
                        sb.Append("<table class=\"wsdTable\"><tr><th>Parameter</th><th>Type</th><th>Description</th></tr>");
                        foreach (ParameterInfo parameter in parameters)
                        {
                            WebMethodInputAttribute input = inputs.FirstOrDefault(i => i.Name == parameter.Name);
                            var described = (WebServiceDescriptionAttribute)Attribute.GetCustomAttribute(parameter, typeof(WebServiceDescriptionAttribute));
                            string text = input != null ? input.Description : Describe(described);
                            if (described != null && !described.IsRequired)
                                text = "(optional) " + text;
                            AppendRow(sb, parameter.Name, parameter.ParameterType, text, assembly, types);
                        }
                        sb.Append("</table>");
                    }
                    sb.AppendFormat("<p>Returns: {0}</p>", TypeName(method.ReturnType, assembly, types));
                }
            }

            // Types found while writing a type's rows are added to the list and written in turn.
            for (int i = 0; i < types.Count; i++)
            {
                Type type = types[i];
                sb.AppendFormat("<h3 id=\"t-{0}\">{0}</h3>", Encode(type.Name));
                var described = (WebServiceDescriptionAttribute)Attribute.GetCustomAttribute(type, typeof(WebServiceDescriptionAttribute));
                if (described != null)
                    sb.AppendFormat("<p>{0}</p>", Describe(described));
                if (type.IsEnum)
                {
                    sb.Append("<table class=\"wsdTable\"><tr><th>Value</th><th>Name</th></tr>");
                    foreach (object value in Enum.GetValues(type))
                        sb.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", Convert.ToInt64(value), Encode(value.ToString()));
                    sb.Append("</table>");
                    continue;
                }
                sb.Append("<table class=\"wsdTable\"><tr><th>Member</th><th>Type</th><th>Description</th></tr>");
                foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type memberType = member is FieldInfo ? ((FieldInfo)member).FieldType
                        : member is PropertyInfo ? ((PropertyInfo)member).PropertyType : null;
                    if (memberType != null)
                        AppendRow(sb, member.Name, memberType,
                            Describe((WebServiceDescriptionAttribute)Attribute.GetCustomAttribute(member, typeof(WebServiceDescriptionAttribute))), assembly, types);
                }
                sb.Append("</table>");
            }
            return sb.ToString();
        }

        private static WebServiceAttribute ServiceAttribute(Type type)
        {
            return (WebServiceAttribute)Attribute.GetCustomAttribute(type, typeof(WebServiceAttribute));
        }

        /// <summary>The description, followed by the possible values when the attribute lists them.</summary>
        private static string Describe(WebServiceDescriptionAttribute described)
        {
            if (described == null)
                return "";
            if (described.PossibleValues == null)
                return described.Description;
            return described.Description + "<ul>" + string.Concat(described.PossibleValues.Select(v => "<li>" + Encode(v.Trim()) + "</li>")) + "</ul>";
        }

        private static void AppendRow(StringBuilder sb, string name, Type type, string description, Assembly assembly, List<Type> types)
        {
            sb.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", Encode(name), TypeName(type, assembly, types), description);
        }

        /// <summary>
        /// The type as C# writes it ("int", "string[]", "List&lt;TicketInfo&gt;", "DateTime?"); a type
        /// of the assembly links to its own section and is queued to be described.
        /// </summary>
        private static string TypeName(Type type, Assembly assembly, List<Type> types)
        {
            if (type.IsByRef)
                type = type.GetElementType();
            if (type.IsArray)
                return TypeName(type.GetElementType(), assembly, types) + "[]";
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
                return TypeName(nullable, assembly, types) + "?";
            if (type.IsGenericType)
            {
                string name = type.Name.Substring(0, type.Name.IndexOf('`'));
                return Encode(name) + "&lt;" + string.Join(", ", type.GetGenericArguments().Select(t => TypeName(t, assembly, types))) + "&gt;";
            }
            if (type.Assembly == assembly)
            {
                if (!types.Contains(type))
                    types.Add(type);
                return string.Format("<a href=\"#t-{0}\">{0}</a>", Encode(type.Name));
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return "bool";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "long";
                case TypeCode.Int16: return "short";
                case TypeCode.Byte: return "byte";
                case TypeCode.Double: return "double";
                case TypeCode.Decimal: return "decimal";
                case TypeCode.String: return "string";
            }
            return type == typeof(void) ? "nothing" : Encode(type.Name);
        }

        private static string Encode(string text)
        {
            return HttpUtility.HtmlEncode(text);
        }
    }
}
