// A stand-in for Windows Management Instrumentation (WMI), a Windows host service that
// Linux does not have. It holds only the members that Pritatro.Util calls and answers
// a WQL query on Win32_Product from the products listed, one a line as Caption|Vendor,
// in the text file that the environment variable WMI_PRODUCTS names.
namespace System.Management
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Retrieves the installed products that a WQL query selects.
    /// </summary>
    public class ManagementObjectSearcher
    {
        /// <summary>
        /// The properties of a product, in the order of a line of the products file.
        /// </summary>
        private static readonly string[] ProductProperties = { "Caption", "Vendor" };

        /// <summary>
        /// One condition of the WHERE clause: Property = 'text' or Property LIKE 'pattern'.
        /// </summary>
        private const string Condition = @"(?<property>\w+)\s*(?<operator>=|\sLIKE\s)\s*'(?<text>[^']*)'";

        /// <summary>
        /// The query: SELECT * FROM a class, with conditions joined by AND.
        /// </summary>
        private static readonly Regex Query = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(?<class>\w+)(\s+WHERE\s+" + Condition + @"(\s+AND\s+" + Condition + @")*)?\s*$",
            RegexOptions.IgnoreCase);

        private string queryString;

        /// <summary>
        /// Initializes a searcher for the given WQL query.
        /// </summary>
        /// <param name="queryString">The WQL query</param>
        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        /// <summary>
        /// Evaluates the query against the installed products.
        /// </summary>
        /// <returns>The collection of the products that meet every condition</returns>
        public ManagementObjectCollection Get()
        {
            Match query = Query.Match(queryString);
            if (!query.Success)
            {
                throw new ArgumentException("Invalid query: " + queryString);
            }

            int count = 0;
            string file = Environment.GetEnvironmentVariable("WMI_PRODUCTS");
            if (query.Groups["class"].Value.Equals("Win32_Product", StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrEmpty(file) && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    if (line.Trim().Length > 0 && Matches(line.Split('|'), query))
                    {
                        count++;
                    }
                }
            }

            return new ManagementObjectCollection(count);
        }

        /// <summary>
        /// Indicates whether a product meets every condition of the query.
        /// </summary>
        /// <param name="product">The product's property values</param>
        /// <param name="query">The parsed query</param>
        /// <returns>True, if every condition holds; false, otherwise.</returns>
        private static bool Matches(string[] product, Match query)
        {
            CaptureCollection properties = query.Groups["property"].Captures;
            for (int i = 0; i < properties.Count; i++)
            {
                int index = Array.FindIndex(
                    ProductProperties,
                    name => name.Equals(properties[i].Value, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    throw new ArgumentException("Invalid property: " + properties[i].Value);
                }

                string value = index < product.Length ? product[index] : string.Empty;
                string text = query.Groups["text"].Captures[i].Value;
                bool met = query.Groups["operator"].Captures[i].Value == "="
                    ? value.Equals(text, StringComparison.OrdinalIgnoreCase)
                    : Regex.IsMatch(value, "^" + Regex.Escape(text).Replace("%", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (!met)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// The products that a query selected.
    /// </summary>
    public class ManagementObjectCollection
    {
        private int count;

        /// <summary>
        /// Initializes a collection of the given number of products.
        /// </summary>
        /// <param name="count">The number of products</param>
        internal ManagementObjectCollection(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// Gets the number of products in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
        }
    }
}
