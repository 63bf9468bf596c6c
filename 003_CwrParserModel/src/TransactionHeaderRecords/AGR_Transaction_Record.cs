using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;
using System.Collections.Generic;
using System.Linq;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.JSON;

namespace CwrParser.Model.TransactionHeaderRecords
{

    /// <summary>
    /// Agreement transaction header record. Its field-level validation checks share totals per
    /// territory, duplicate submitter agreement numbers within the group, date ordering, and fields
    /// required or forbidden by a status value.
    /// </summary>
    [BradetroEDIRecord("AGR")]
    public class AGR_Transaction_Record : TransactionHeaderRecordBase
    {
        /// <summary>
        /// The context of the agreement's validation messages.
        /// </summary>
        private const string TAG = "AGR";

        /// <summary>
        /// Initializes a new instance of the <see cref="AGR_Transaction_Record"/> class.
        /// </summary>
        public AGR_Transaction_Record()
            : base("AGR")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AGR_Transaction_Record"/> class.
        /// </summary>
        /// <param name="parserResultItem">The parser result item.</param>
        /// <param name="cache">The cache with all BradetroEDIRecordAttributes of all record according to the BRADETRO standard</param>
        public AGR_Transaction_Record(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("AGR", line, lineNumber, parserResultItem, cache)
        {
        }

        /// <summary>
        /// Adds findings to ValidationResult rather than throwing. The parent lookups are cast with
        /// "as"; an AGR outside a Transaction_AGR has no territories, and one outside a Group has
        /// no other agreements to compare with.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The territories and the records used for share highlighting both come from the
            // enclosing agreement transaction, not from this record.
            var agreementTransaction = validationManager.GetParent(this) as Transaction_AGR;

            // Each territory is totalled on its own. A share that is valid in one territory never
            // offsets another.
            if (agreementTransaction != null)
            foreach (var territoryInformation in agreementTransaction.Territory_Information)
            {
                // Shares are whole numbers in hundredths of a percent. 10000 means 100.00 and 5000
                // means 50.00.
                var totalPerformance = 0;
                // Collects every IPA field that failed to parse, so the message can point at the
                // offending fields instead of at a wrong sum.
                var totalPerformanceForFields = new ValidatedFields();

                var totalSync = 0;
                var totalSyncForFields = new ValidatedFields();

                var totalMechanicalRights = 0;
                var totalMechanicalRightsForFields = new ValidatedFields();

                // Assignors and acquirers are added into the same totals. A 50.00 assignor share
                // plus a 50.00 acquirer share gives 10000.
                foreach (var assignorInformation in territoryInformation.AssignorInformations)
                {
                    // An empty or non-numeric share does not count as zero. It marks the total as
                    // incalculable, and the sum check for that right is skipped.
                    if (int.TryParse(assignorInformation.IPA_InterestedPartyOfAgreement.PerformingRightsShare, out var performanceRight))
                        totalPerformance += performanceRight;
                    else
                        totalPerformanceForFields.Add(assignorInformation.IPA_InterestedPartyOfAgreement, nameof(assignorInformation.IPA_InterestedPartyOfAgreement.PerformingRightsShare));

                    if (int.TryParse(assignorInformation.IPA_InterestedPartyOfAgreement.MechanicalRightsShare, out int mechanicalRight))
                        totalMechanicalRights += mechanicalRight;
                    else
                        totalMechanicalRightsForFields.Add(assignorInformation.IPA_InterestedPartyOfAgreement, nameof(assignorInformation.IPA_InterestedPartyOfAgreement.MechanicalRightsShare));

                    if (int.TryParse(assignorInformation.IPA_InterestedPartyOfAgreement.SynchronizationRightsShare, out int syncRight))
                        totalSync += syncRight;
                    else
                        totalSyncForFields.Add(assignorInformation.IPA_InterestedPartyOfAgreement, nameof(assignorInformation.IPA_InterestedPartyOfAgreement.SynchronizationRightsShare));

                }
                // Same parsing as for assignors, so each right type's total covers both sides of
                // the agreement.
                foreach (var acquirerInformation in territoryInformation.AcquirerInformations)
                {
                    // A value that does not fit in an int also fails TryParse and is reported as
                    // not a number.
                    if (int.TryParse(acquirerInformation.IPA_InterestedPartyOfAgreement.PerformingRightsShare, out var performanceRight))
                        totalPerformance += performanceRight;
                    else
                        totalPerformanceForFields.Add(acquirerInformation.IPA_InterestedPartyOfAgreement, nameof(acquirerInformation.IPA_InterestedPartyOfAgreement.PerformingRightsShare));

                    if (int.TryParse(acquirerInformation.IPA_InterestedPartyOfAgreement.MechanicalRightsShare, out int mechanicalRight))
                        totalMechanicalRights += mechanicalRight;
                    else
                        totalMechanicalRightsForFields.Add(acquirerInformation.IPA_InterestedPartyOfAgreement, nameof(acquirerInformation.IPA_InterestedPartyOfAgreement.MechanicalRightsShare));

                    if (int.TryParse(acquirerInformation.IPA_InterestedPartyOfAgreement.SynchronizationRightsShare, out int syncRight))
                        totalSync += syncRight;
                    else
                        totalSyncForFields.Add(acquirerInformation.IPA_InterestedPartyOfAgreement, nameof(acquirerInformation.IPA_InterestedPartyOfAgreement.SynchronizationRightsShare));
                }

                // The parse failure is reported in place of the sum check. A partial sum would
                // give a misleading total.
                if (totalPerformanceForFields.Count > 0)
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"Total ownership shares of all assignor and acquirer(s) records for performing rights could not be calculated, because there is at least one PerformingRightShare that is not a number.",
                        this.LineNumber,
                        totalPerformanceForFields);
                else if (totalPerformance != 10000 && totalPerformance != 0)
                    ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"The sum of all performance right shares have to be 100.00 or 0.00 but is [{System.Convert.ToDouble(totalPerformance) / 100.0}] for aggreement [{this.SubmitterAgreementNumber}].",
                        LineNumber,
                        ValidatedFields.CreateValidatedFieldItemForShare(agreementTransaction.Records, new HashSet<System.Type>(new System.Type[] { typeof(IPA_InterestedPartyOfAgreement) }), nameof(IPA_InterestedPartyOfAgreement.PerformingRightsShare)));
                // The mechanical total is checked independently, so one territory can report up to
                // three findings, one per right type.
                if (totalMechanicalRightsForFields.Count > 0)
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"Total ownership shares of all assignor and acquirer(s) records for mechanical rights could not be calculated, because there is at least one MechanicalRightShare that is not a number.",
                        this.LineNumber,
                        totalMechanicalRightsForFields);

                else if (totalMechanicalRights != 10000 && totalMechanicalRights != 0)
                    ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"The sum of all mechanical right shares have to be 100.00 or 0.00 but is [{System.Convert.ToDouble(totalMechanicalRights) / 100.0}] for aggreement [{this.SubmitterAgreementNumber}].",
                        LineNumber,
                        ValidatedFields.CreateValidatedFieldItemForShare(agreementTransaction.Records, new HashSet<System.Type>(new System.Type[] { typeof(IPA_InterestedPartyOfAgreement) }), nameof(IPA_InterestedPartyOfAgreement.MechanicalRightsShare)));
                // A total of exactly 0 is accepted as "right not covered"; any other value besides
                // 10000 is flagged. For example, 9950 is reported as 99.5.
                if (totalSyncForFields.Count > 0)
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"Total ownership shares of all assignor and acquirer(s) records for synchronization rights could not be calculated, because there is at least one SynchronisationRightShare that is not a number.",
                        this.LineNumber,
                        totalSyncForFields);
                else if (totalSync != 10000 && totalSync != 0)
                    ValidationResult.Add(
                        TAG,
                        ValidationLevel.Exceptional,
                        5,
                        $"The sum of all synchronization right shares have to be 100.00 or 0.00 but is [{System.Convert.ToDouble(totalSync) / 100.0}] for aggreement[{this.SubmitterAgreementNumber}].",
                        LineNumber,
                        ValidatedFields.CreateValidatedFieldItemForShare(agreementTransaction.Records, new HashSet<System.Type>(new System.Type[] { typeof(IPA_InterestedPartyOfAgreement) }), nameof(IPA_InterestedPartyOfAgreement.SynchronizationRightsShare)));
            }

            // Moves up one more level to the group, to compare this agreement against its sibling
            // transactions.
            var group = validationManager.GetParent(agreementTransaction) as Group;

            // The number of comparisons grows with the square of the number of agreements, because
            // every AGR record runs this loop against all siblings. A duplicate is reported once
            // on each of the records involved. An AGR inside an ACK has no group to compare with.
            if (group != null)
            foreach (var transaction in group.Transactions)
            {
                // Skips non-agreement transactions in the group.
                if (transaction is Transaction_AGR agreement)
                {
                    // Skips this record itself so it is not reported as a duplicate of itself.
                    if (agreement.AGR_Transaction_Record.Equals(this))
                        continue;

                    // The comparison is exact and case-sensitive, with no trimming. A null number
                    // on a sibling record throws here.
                    if (agreement.AGR_Transaction_Record.SubmitterAgreementNumber.Equals(this.SubmitterAgreementNumber))
                        this.ValidationResult.Add(
                            TAG,
                            ValidationLevel.Warning,
                            1,
                            $"The submitter agreement number [{this.SubmitterAgreementNumber}] appears in another Agreement in line [{agreement.AGR_Transaction_Record.LineNumber}].",
                            this.LineNumber, ValidatedFields.Create(this, nameof(this.SubmitterAgreementNumber)));
                }
            }

            // AGR - Agreement CheckRetention End Date must be after the Agreement End Date
            if (System.DateTime.TryParseExact(this.RetentionEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var retentionEnd))
            {
                // The order check runs only when both dates parse. A missing or malformed date
                // produces no warning here.
                if (System.DateTime.TryParseExact(this.AgreementEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var agreementEndDate))
                {
                    // Equal dates pass. Only a retention end strictly before the agreement end is
                    // flagged.
                    if (retentionEnd < agreementEndDate)
                        this.ValidationResult.Add(
                            TAG,
                            ValidationLevel.Warning,
                            7,
                            $"The retention end date is [{retentionEnd.ToLongDateString()}] and the agreement end date is [{agreementEndDate.ToLongDateString()}].",
                            this.LineNumber,
                            ValidatedFields.Create(this, nameof(this.RetentionEndDate), this, nameof(this.AgreementEndDate)));
                }
            }

            // PriorRoyaltyStatus is dereferenced directly and must not be null. Equals is an
            // exact, case-sensitive match.
            if (this.PriorRoyaltyStatus.Equals("D"))
            {
                // If AGR -> PriorRoyaltyStatus is set to D, then AGR -> PriorRoyaltyStartDate must not be empty
                if (string.IsNullOrWhiteSpace(this.PriorRoyaltyStartDate))
                {
                    // A blank start date is reported here, and the date-order check below is
                    // skipped.
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Warning,
                        9,
                        $"Prior Royalty Status is [D]ate, but the Prior Royalty Start Date field is empty.",
                        this.LineNumber,
                        ValidatedFields.Create(this, nameof(this.PriorRoyaltyStatus), this, nameof(this.PriorRoyaltyStartDate)));
                }
                else
                {
                    // AGR -> PriorRoyaltyStartDate Must be before AGR -> AgreementStartDate
                    if (System.DateTime.TryParseExact(this.PriorRoyaltyStartDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var priorRoyaltyStartDate))
                    {
                        // If the agreement start date does not parse, the order check is silently
                        // skipped.
                        if (System.DateTime.TryParseExact(this.AgreementStartDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var agreementStartDate))
                        {
                            // The prior royalty start must be strictly earlier, so a date equal to
                            // the agreement start is flagged.
                            if (priorRoyaltyStartDate >= agreementStartDate)
                                this.ValidationResult.Add(
                                    TAG,
                                    ValidationLevel.Warning,
                                    9,
                                    $"Prior Royalty Start Date is [{priorRoyaltyStartDate.ToLongDateString()}] and Agreement Start Date is [{agreementStartDate.ToLongDateString()}].",
                                    this.LineNumber,
                                    ValidatedFields.Create(this, nameof(this.PriorRoyaltyStartDate), this, nameof(this.AgreementStartDate)));
                        }
                    }
                    else
                        this.ValidationResult.Add(
                            TAG,
                            ValidationLevel.Warning,
                            9,
                            $"Prior Royalty Start Date has to be set, but is not a valid date: [{this.PriorRoyaltyStartDate}].",
                            this.LineNumber,
                            ValidatedFields.Create(this, nameof(this.PriorRoyaltyStartDate)));
                }
            }
            // This is a separate check rather than an else branch, so it runs even after the D
            // branch has reported.
            if (this.PriorRoyaltyStatus.Equals("N") || this.PriorRoyaltyStatus.Equals("A"))
            {
                // The Prior Royalty Start Date field must be blank when there is no Prior Royalty or when all works are assigned
                if (!string.IsNullOrWhiteSpace(this.PriorRoyaltyStartDate))
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Warning,
                        10,
                        $"Prior Royalty Status is [{this.PriorRoyaltyStatus}] and Prior Royalty Start Date field is set to [{this.PriorRoyaltyStartDate}].",
                        this.LineNumber,
                        ValidatedFields.Create(this, nameof(this.PriorRoyaltyStatus), this, nameof(this.PriorRoyaltyStartDate)));
            }


            // AGR - Agreement Post-term Collection End Date Must be after the Retention End Date, or the Agreement End Date if there is none
            if (!string.IsNullOrWhiteSpace(this.PosttermCollectionEndDate))
            {
                // A non-blank value that fails to parse goes to the else branch and is reported as
                // an invalid date.
                if (System.DateTime.TryParseExact(this.PosttermCollectionEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var postTermCollectionEndDate))
                {
                    // The retention end date takes precedence as the reference. The agreement end
                    // date is used only when retention does not parse, which includes when it is
                    // blank.
                    if (System.DateTime.TryParseExact(this.RetentionEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var retentionEndDate))
                    {
                        // Post-term collection must end strictly after retention, so an equal date
                        // is flagged.
                        if (postTermCollectionEndDate <= retentionEndDate)
                            this.ValidationResult.Add(
                                TAG,
                                ValidationLevel.Warning,
                                13,
                                $"Post-term Collection End Date was entered [{postTermCollectionEndDate.ToLongDateString()}] but is not after Retention End Date [{retentionEndDate.ToLongDateString()}].",
                                this.LineNumber,
                                ValidatedFields.Create(this, nameof(this.RetentionEndDate), this, nameof(this.PosttermCollectionEndDate)));
                    }
                    else
                    {
                        // If neither reference date parses, no ordering warning is produced.
                        if (System.DateTime.TryParseExact(this.AgreementEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out var agreementEndDate))
                            if (postTermCollectionEndDate <= agreementEndDate)
                                this.ValidationResult.Add(
                                    TAG,
                                    ValidationLevel.Warning,
                                    13,
                                    $"Post-term Collection End Date was entered [{postTermCollectionEndDate.ToLongDateString()}], Retention Date is empty, and Post-term Collection End Date is not after Agreement End Date [{agreementEndDate.ToLongDateString()}].",
                                    this.LineNumber,
                                    ValidatedFields.Create(this, nameof(this.AgreementEndDate), this, nameof(this.PosttermCollectionEndDate)));
                    }
                }
                else
                {
                    // When the status is also D, the same malformed date is reported a second
                    // time, under code 14.
                    this.ValidationResult.Add(
                           TAG,
                           ValidationLevel.Warning,
                           13,
                           $"Post-term Collection End Date was entered, but [{this.PosttermCollectionEndDate}] is not a valid date",
                           this.LineNumber,
                           ValidatedFields.Create(this, nameof(this.PosttermCollectionEndDate)));
                }
            }

            // Post-term Collection End Date When AGR -> PostTermCollectionStatus is set to D, then the Post-term Collection End Date field must not be empty.
            if (this.PosttermCollectionStatus.Equals("D"))
            {
                // PosttermCollectionStatus must not be null, because Equals is called on it
                // directly.
                if (string.IsNullOrWhiteSpace(this.PosttermCollectionEndDate))
                {
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Warning,
                        14,
                        $"Post-term Collection Status is [D] but the Postterm Collection End Date field is empty",
                        this.LineNumber,
                        ValidatedFields.Create(this, nameof(this.PosttermCollectionStatus), this, nameof(this.PosttermCollectionEndDate)));
                }
                else
                {
                    // The parsed value is not used. This check only confirms that the date is
                    // well-formed.
                    if (!System.DateTime.TryParseExact(this.PosttermCollectionEndDate, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out _))
                        this.ValidationResult.Add(
                            TAG,
                            ValidationLevel.Warning,
                            14,
                            $"Post-term Collection Status is [D], Postterm Collection End Date is entered, but not a valid Date [{this.PosttermCollectionEndDate}].",
                            this.LineNumber,
                            ValidatedFields.Create(this, nameof(this.PosttermCollectionStatus), this, nameof(this.PosttermCollectionEndDate)));
                }
            }

            // If AGR -> PosttermCollectionStatus is set to N or O, then the Post-term Collection End Date field must be blank
            if (this.PosttermCollectionStatus.Equals("N") || this.PosttermCollectionStatus.Equals("O"))
            {
                // Blank means null or whitespace only. Any other content triggers the warning,
                // whether or not it is a valid date.
                if (!string.IsNullOrWhiteSpace(this.PosttermCollectionEndDate))
                {
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Warning,
                        15,
                        $"Post-term Collection Status is [{this.PosttermCollectionStatus}] and Postterm Collection End Date is entered.",
                        this.LineNumber,
                        ValidatedFields.Create(this, nameof(this.PosttermCollectionStatus), this, nameof(this.PosttermCollectionEndDate)));
                }
            }

            // AGR - Agreement AGR If AGR -> AgreementType is set to OS or PS, then AGR -> SalesOrManufactureClause must not be empty.
            if (this.AgreementType.Equals("OS") || this.AgreementType.Equals("PS"))
            {
                // AgreementType must not be null. Only the exact codes OS and PS require a clause.
                if (string.IsNullOrWhiteSpace(this.SalesOrManufactureClause))
                {
                    this.ValidationResult.Add(
                        TAG,
                        ValidationLevel.Warning,
                        20,
                        $"Agreement Type is [{this.AgreementType}] but Sales/Manufacturer Clause is empty.",
                        this.LineNumber,
                        ValidatedFields.Create(this, nameof(this.AgreementType), this, nameof(this.SalesOrManufactureClause)));
                }
            }
            // A value that is non-numeric or blank is not reported here. Only a parsed zero is
            // flagged.
            if (int.TryParse(this.NumberOfWorks, out var numberOfWorks))
            {
                // A zero count is reported only as a warning, not a rejection.
                if (numberOfWorks.Equals(0))
                {
                    // Code 21 applies to this record's own NumberOfWorks field only.
                    this.ValidationResult.Add(
                       TAG,
                       ValidationLevel.Warning,
                       21,
                       $"Number of works is zero.",
                       this.LineNumber,
                       ValidatedFields.Create(this, nameof(this.NumberOfWorks)));
                }
            }
        }


        /// <summary>
        /// Identification unique number allocated to an agreement by its author or, if any, by its original publisher or administrator, the number must be unique amongst all other Agreement Numbers provided by the submitter
        /// </summary>
        [StringPosition(19, 14)]
        [Mandatory]
        [JsonShort("san")]
        public string SubmitterAgreementNumber { get; set; }

        /// <summary>
        /// International standard number allocated to the agreement as defined by ISO 
        /// </summary>
        [StringPosition(33, 14)]
        [JsonShort("isa")]
        public string InternationalStandardAgreementCode { get; set; }
        /// <summary>
        /// Type of agreement whether assigned to a publisher or administrator, or sub-assigned to another entity or a licence to use the composition as detailed in the Remarks below
        /// </summary>
        [StringPosition(47, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Agreement Type")]
        [Mandatory]
        [JsonShort("agt")]
        public string AgreementType { get; set; }

        /// <summary>
        /// First date on which the publisher or administrator can enjoy the rights assigned in respect of works of the Agreement 
        /// </summary>
        [StringPosition(50, 8)]
        [Mandatory]
        [JsonShort("asd")]
        public string AgreementStartDate { get; set; }

        /// <summary>
        /// Date on which the rights assigned in respect of works of the Agreement return to the composer and or author
        /// </summary>
        [StringPosition(58, 8)]
        [JsonShort("aed")]
        public string AgreementEndDate { get; set; }

        /// <summary>
        /// Date on which rights in respect of works of the Agreement cease to be assigned to the publisher or administrator
        /// </summary>
        [StringPosition(66, 8)]
        [JsonShort("red")]
        public string RetentionEndDate { get; set; }

        /// <summary>
        /// Whether there is prior royalty from a related Agreement from another publisher or administrator, and if so whether specifically dated or covering all works regardless of the date on which they were created.
        /// <para>
        /// Possible Values:
        ///  A: All works were created prior to the prior royalty start date, and as such are included in the Royalties Payable reporting category.
        ///  D: The prior royalty start date is an actual date i.e. works that were created prior to such date are included in the Royalties Payable reporting category.
        /// </para>
        /// </summary>
        [StringPosition(74, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Prior Royalty Status")]
        [Mandatory]
        [JsonShort("pry")]
        public string PriorRoyaltyStatus { get; set; }

        /// <summary>
        /// Date on which the publisher or administrator acquired the right to administer works prior to the Agreement
        /// </summary>
        [StringPosition(75, 8)]
        [JsonShort("psd")]
        public string PriorRoyaltyStartDate { get; set; }

        /// <summary>
        /// Whether in respect of works the share royalties are due for a period after the end of the agreement, and if so whether specifically dated or covering these works regardless of the date on which they were created.
        /// <para>
        /// Possible Values:
        /// A: All works where there are share royalties payable to the interested party being the subject of the Agreement are covered by post-term collection provisions;
        /// D: The post-term collection provision start date is an actual date i.e. works are only covered by post-term collection provisions when the royalties for such works fall due for payment after this date.
        /// </para>
        /// </summary>
        [StringPosition(83, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Post Term Collection Status")]
        [Mandatory]
        [JsonShort("ptc")]
        public string PosttermCollectionStatus { get; set; }

        /// <summary>
        /// Date on which the post-term collection provision of the Agreement terminates
        /// </summary>
        [StringPosition(84, 8)]
        [JsonShort("pte")]
        public string PosttermCollectionEndDate { get; set; }

        /// <summary>
        /// Date on which the agreement was signed 
        /// </summary>
        [StringPosition(92, 8)]
        [JsonShort("dsa")]
        public string DateOfSignatureOfAgreement { get; set; }

        /// <summary>
        /// Number of works which are the subject of the Agreement 
        /// </summary>
        [StringPosition(100, 5)]
        [Mandatory]
        [JsonShort("now")]
        public string NumberOfWorks { get; set; }

        /// <summary>
        /// Whether there is a sales or manufacturer's clause relevant to the agreement. Sales or manufacturer clauses reduce the entitlement to mechanical income under the agreement in the event of the music being part of product sold by another publisher's or administrator's sales or recording company, subject to any caveat in the sales/manufacturer clause itself. According to the Berne Convention sales/manufacturer clauses apply only in respect of mechanical reproduction right
        /// </summary>
        [StringPosition(105, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Sales Manufacture Clause")]
        [JsonShort("smc")]
        public string SalesOrManufactureClause { get; set; }


        /// <summary>
        /// Whether there is a change to a publisher's or administrator's share resulting from performance promise given to or received from another publisher or administrator.
        /// <para>
        /// Possible Values:
        ///  Y: Yes
        ///  N: No
        /// </para>
        /// </summary>
        [StringPosition(106, 1)]
        [JsonShort("shc")]
        public string SharesChange { get; set; }

        /// <summary>
        /// Whether an advance has been promised to the composer
        /// <para>
        /// Possible Values:
        ///  Y: Yes
        ///  N: No
        /// </para>
        /// </summary>
        [StringPosition(107, 1)]
        [JsonShort("adg")]
        public string AdvanceGiven { get; set; }

        /// <summary>
        /// Identification unique number allocated to an Agreement by a BRADETRO member society, the number within the member society must be unique 
        /// </summary>
        [StringPosition(108, 14)]
        [JsonShort("saa")]
        public string SocietyassignedAgreementNumber { get; set; }

        /// <summary>
        /// Builds the set of fields to highlight for a share-sum error. It marks the named share
        /// field on every record whose runtime type is exactly one of targetTypes; derived types do
        /// not match.
        /// </summary>
        private ValidatedFields CreateValidatedFieldItemForShare(IEnumerable<TransactionRecordBase> records, HashSet<System.Type> targetTypes, string nameOfShare)
        {
            // If no record matches, an empty set is returned.
            var vfi = new ValidatedFields();
            foreach (var r in records)
            {
                if (targetTypes.Contains(r.GetType()))
                    vfi.Add(r, nameOfShare);
            }
            return vfi;
        }

    }
}
