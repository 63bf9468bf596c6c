/*
 * Holds everything produced by parsing one EDI file: the flat record list, the transmission
 * hierarchy, a log, validation results, start and end times, and metadata read from the file name.
 * Assigning FileName does the most work, because its setter also fills FullFilename, Version,
 * Year, SequenceNumber and the sender and receiver codes. AllValidationMessages gathers messages
 * by walking the object graph with reflection. ToJson serializes either the whole result or a
 * transactions-only envelope.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using DevFsFunctions.Logging;
using DevFsFunctions.Extensions;

using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Validation;

namespace SeldeTo.EDI
{

    public class BradetroEDIParserResult
    {

        #region "Public properties"

        private string _fileName;
        [JsonShort("fnm")]
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                // The stored value is the bare file name without directory; the derived properties
                // keep their earlier values wherever their part of the name cannot be parsed.
                _fileName = ParseFileName(value);
            }
        }

        [JsonIgnore]
        public List<BradetroEDIRecordBase> Flat { get; set; }

        [JsonShort("i")]
        public Transmission Hierarchy { get; set; }

        [JsonShort("str")]
        public DateTime Start { get; set; }

        [JsonShort("end")]
        public DateTime End { get; set; }

        [JsonShort("log")]
        public Log Log { get; private set; }

        // Return # of total transactions
        [JsonIgnore]
        public int TransactionCount
        {
            get
            {
                // Sums the transactions of every group, giving zero while no hierarchy is
                // attached.
                int transactionCount = 0;

                if (Hierarchy != null)
                {
                    foreach (var group in Hierarchy.Groups)
                        transactionCount += group.Transactions.Count;
                }

                return transactionCount;
            }
        }

        public string SenderCode { get; set; }

        public string ReceiverCode { get; set; }

        public string Version { get; set; }

        public int Year { get; private set; }

        public int SequenceNumber { get; set; }

        [JsonShort("val")]
        public ValidationResult ValidationResult { get; private set; }

        [JsonShort("sis")]
        public bool? SenderIsSociety
        {
            get
            {
                // Null when the header or its sender type is missing; otherwise true only for an
                // exact, case-sensitive match with "SO".
                if (Hierarchy?.Header?.SenderType == null)
                    return null;

                if (Hierarchy.Header.SenderType.Equals("SO"))
                    return true;
                
                return false;
            }
        }

        [JsonIgnore]
        public string FullFilename { get; private set; }

        #endregion

        #region "Constructors"
        public BradetroEDIParserResult()
        {
            // Start is stamped in local time at construction, while End is left for the caller to
            // set.
            Start = DateTime.Now;

            // Log and ValidationResult have private setters, so these instances are the only ones
            // the object ever holds.
            Log = new Log();
            ValidationResult = new ValidationResult();
            Flat = new List<BradetroEDIRecordBase>();
        }

        #endregion
        [JsonShort("avm")]
		public IEnumerable<ValidationMessage> AllValidationMessages
		{
			get
			{
				// With no hierarchy attached, nothing is yielded, not even the messages in
				// ValidationResult.
				if (Hierarchy != null)
				{
					// Walks the object graph by reflection, starting at the hierarchy and the file's
					// own messages. The visited set stops cycles and shared nodes from being walked
					// twice, and messages come back lazily in no fixed order.
					HashSet<object> toVisit = new HashSet<object> { Hierarchy, ValidationResult };
					HashSet<object> visited = new HashSet<object>();

					while (toVisit.Count > 0)
					{
						// The set has no order, so whichever element comes first is taken; marking
						// it visited before expanding it keeps self-references from re-queuing it.
						object currentNode = toVisit.FirstOrDefault();

						toVisit.Remove(currentNode);
						visited.Add(currentNode);

						// Messages are returned as leaves, and their own properties are not
						// searched.
						if (currentNode is ValidationMessage currentValidationMessage)
						{
							yield return currentValidationMessage;
						}
						else
						{
							PropertyInfo[] properties = currentNode.GetType().GetProperties();

							foreach (PropertyInfo pi in properties)
							{
								// Transaction record lists and logs are pruned from the walk, so
								// records and log entries are never inspected for messages.
								if (pi.Name.Equals("Records") && pi.PropertyType.Equals(typeof(List<TransactionRecordBase>)))
								{
									continue;
								}

								if (pi.PropertyType.Equals(typeof(Log)))
								{
									continue;
								}

								if (pi.GetValue(currentNode) is object propertyValue)
								{
									// Strings are excluded here because they would otherwise be
									// enumerated as characters.
									if (propertyValue is IEnumerable propertyValueAsIEnumerable && !pi.PropertyType.Equals(typeof(string)))
									{
										foreach (var subValue in propertyValueAsIEnumerable)
										{
											// Only reference-type items are queued, since enums,
											// value types and strings cannot hold messages.
											if (!subValue.GetType().IsEnum && !subValue.GetType().IsValueType && !subValue.GetType().Equals(typeof(string)))
											{
												if (!visited.Contains(subValue))
													toVisit.Add(subValue);
											}
										}
									}
									else if (!pi.PropertyType.IsEnum && !pi.PropertyType.IsValueType && !pi.PropertyType.Equals(typeof(string)))
									{
										if (!visited.Contains(propertyValue))
											toVisit.Add(propertyValue);
									}
								}
							}
						}
					}
				}
			}
		}

		private void CreateLogMessage(string message, EnumLogLevel logLevel = EnumLogLevel.Error, LogMsgType logMsgType = LogMsgType.Structural)
        {
            // The file name is put into every message, and the defaults make it a structural
            // error.
            Log.Add("Error parsing CWR-file [" + FileName + "]: " + message, logLevel, logMsgType);
        }

        private string ParseFileName(string filename)
        {
            // FullFilename keeps the argument exactly as given, including any directory.
            FullFilename = filename;

            var onlyFilename = Path.GetFileNameWithoutExtension(filename);
            // A name without extension gives an empty version.
            var extension = Path.GetExtension(filename).SaveSubString(1, 0); // Remove '.' character

            Version = extension;

            // _XXX	Sender character identifier e.g. SACEM = SAC
            // _YYY	Destination character identifier

            // Date: Year: Values => [70-99] = [1970, 1999], [00-69] = [2000, 2069]

            // Get year
            if (onlyFilename.Length >= 4)
            {
                // The year is the two characters at index 2; for "CW980012SAC_XYZ" they are "98",
                // giving 1998, and "05" would give 2005.
                if (int.TryParse(onlyFilename.Substring(2, 2), out var yearShort)) // CharArray(2, 3)
                    Year = yearShort + (yearShort < 70 ? 2000 : 1900);
            }

            // Get sequence number
            if (onlyFilename.Length >= 8)
            {
                // The sequence number is the four characters at index 4, so "0012" becomes 12.
                if (int.TryParse(onlyFilename.Substring(4, 4), out var seqNum)) // CharArray(4, 5, 6, 7)
                    SequenceNumber = seqNum;
            }

            var senderReceiver = onlyFilename.SaveSubString(8, 0);

            var senderReceiverSplit = senderReceiver.Split("_".ToCharArray());
            // The codes are set only when the remainder splits into exactly two parts, so
            // "SAC_XYZ" gives sender SAC and receiver XYZ, while "SAC" or "A_B_C" leaves both
            // unchanged.
            if (senderReceiverSplit.Length == 2)
            {
                SenderCode = senderReceiverSplit[0];
                ReceiverCode = senderReceiverSplit[1];
            }

            return Path.GetFileName(filename);
        }

        public string ToJson(bool omitNullValues, bool transactionsOnly, bool minimize)
        {
            var settings = new JsonSerializerSettings
            {
            };

            if (omitNullValues)
                settings.NullValueHandling = NullValueHandling.Ignore;

            // Minimizing only swaps the contract resolver that names and filters the properties.
            if (minimize)
                settings.ContractResolver = JsonShortSerializer.Instance;
            else
                settings.ContractResolver = JsonSerializationRules.Instance;

            object serializeValue;

            // With transactionsOnly set, the factory builds a separate envelope from this result,
            // and that envelope is serialized instead of this object.
            if (transactionsOnly)
                serializeValue = BradetroEDIParserResultTransactionOnlyEnvelope.Create(this);
            else
                serializeValue = this;

            // Output is always indented, even when minimize is set.
            return JsonConvert.SerializeObject(
                serializeValue,
                Formatting.Indented,
                settings
                );
        }
    } // End class BradetroEDIParserResult
} // End namespace
