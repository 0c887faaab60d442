/*
 * Holds a dated text note, built from an XML element's Date attribute and trimmed text, or from
 * values passed in.
 */
using System;
using System.Xml.Linq;

namespace SolraFen.Deploy
{
    public class Note
    {
        public Note(XElement element)
        {
            // DateTime.Parse uses the current culture and throws if Date is missing or unparsable.
            Date = DateTime.Parse(element.Attribute("Date").Value);
            Value = element.Value.Trim();
        }

        public Note(DateTime date, string value)
        {
            Date = date;
            Value = value;
        }

        public DateTime Date { get; set; }
        public string Value { get; set; }
    }
}
