/*
 * Models the shared header fields of the NWR, REV, ISW and EXC transaction records, laid out by
 * fixed character positions, and checks each header against the other records of its transaction.
 * FieldLevelValidation fetches the transaction from the validation manager and walks its Records
 * again for each rule: it sums publisher and writer ownership shares, looks for required or
 * forbidden writer designation codes and for INS and ORN records, and then checks the header's own
 * duration, arrangement, adaptation and composite fields. Every finding goes into the inherited
 * ValidationResult, tagged "NWR/REV/ISW/EXC" with a level and a number. The static Create helper
 * fills a header from a Work, using private mappers that turn enum values into CWR codes and two
 * scans that pick the earliest society registration.
 */
using SeldeTo;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Functions;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Validation;
using DevFsFunctions.Extensions;
using DevFsFunctions.Logging;
using MBOClassRepresentation;
using MBOClassRepresentation.Classes;
using MBOClassRepresentation.Individuals;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CwrParser.Model.TransactionHeaderRecords
{
    /// <summary>
    /// Abstract base for the four header kinds. Subclass constructors pass their record type string
    /// through these constructors and inherit both the field layout and the cross-record validation
    /// below.
    /// </summary>
    public abstract class NwrRevIswExcRecord : TransactionHeaderRecordBase
    {
        /// <summary>
        /// Sets only the record type. The properties stay null until Create or a caller assigns
        /// them, which matters because FieldLevelValidation calls Equals directly on several of
        /// them.
        /// </summary>
        public NwrRevIswExcRecord(string recordType) : base(recordType) { }
        /// <summary>
        /// Builds a header from one parsed line. The line text, its number, the parser result and
        /// the attribute cache all go to the base constructor, and this class adds no work of its
        /// own here.
        /// </summary>
        public NwrRevIswExcRecord(string recordType, string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base(recordType, line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Runs every header rule in a fixed order and never returns early, so one transaction can
        /// collect several errors and warnings at once. MusicalWorkDistributionCategory,
        /// VersionType, CwrWorkType and each writer's WriterDesignationCode must be non-null here,
        /// since Equals is called on them directly.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The transaction that owns this header supplies the Records list, and each block
            // below scans that list from the start.
            TransactionBase transaction = validationManager.GetTransaction(this);

            // Error 3: a SER work needs at least one INS record anywhere in the transaction. The
            // loop only sets a flag and keeps going to the end.
            if (this.MusicalWorkDistributionCategory.Equals("SER"))
            {
                bool insFound = false;
                foreach (TransactionRecordBase record in transaction.Records)
                {
                    if (record is INS_InstrumentationSummary)
                        insFound = true;
                }
                if (!insFound)
                {
                    base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 3, "Musical Work Distribution Category is [SER], but no INS (Instrumentation Summary) record was found.", LineNumber, ValidatedFields.Create(this, "MusicalWorkDistributionCategory"));
                }
            }

            #region SPU
            // Shares are whole numbers in hundredths of a percent, so 10000 means 100%. This is
            // why the messages divide by 100 for display: a total of 5001 prints as 50.01%. Each
            // right gets its own running total and its own list of fields that would not parse.
            int spuPrShare = 0;
            ValidatedFields spuPrInvalid = new ValidatedFields();
            int spuMrShare = 0;
            ValidatedFields spuMrInvalid = new ValidatedFields();
            int spuSrShare = 0;
            ValidatedFields spuSrInvalid = new ValidatedFields();

            foreach (TransactionRecordBase record in transaction.Records)
            {
                // The type pattern matches every record deriving from SPU_OPU_RecordBase, so SPU
                // and OPU records are summed together.
                if (record is SPU_OPU_RecordBase spu)
                {
                    int share;
                    // A blank or non-numeric share is not added to the total. Instead it is
                    // recorded with its field name, and the loop carries on, so the list ends up
                    // holding every bad field of every publisher.
                    if (Int32.TryParse(spu.PrOwnershipShare, out share)) spuPrShare += share; else spuPrInvalid.Add(spu, "PrOwnershipShare");
                    if (Int32.TryParse(spu.MrOwnershipShare, out share)) spuMrShare += share; else spuMrInvalid.Add(spu, "MrOwnershipShare");
                    if (Int32.TryParse(spu.SrOwnershipShare, out share)) spuSrShare += share; else spuSrInvalid.Add(spu, "SrOwnershipShare");
                }
            }

            // A bad field takes precedence over the limit check, because the total is judged only
            // when every share parsed; a sum that skipped fields would be incomplete. Publishers
            // may hold at most 5000 (50%) of performing rights, so 5000 passes and 5001 fails.
            if (spuPrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for performing rights could not be calculated, because there is at least one PrOwnershipShare that is not a number.", LineNumber, spuPrInvalid);
            }
            else if (spuPrShare > 5000)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for performing rights [" + (Convert.ToDouble(spuPrShare) / 100d).ToString() + "%] is above 50%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SPU_OPU_RecordBase) }, "PrOwnershipShare"));
            }

            // For mechanical and synchronisation rights, publishers may hold up to 10000 (100%),
            // twice the performing-rights limit.
            if (spuMrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for mechanical rights could not be calculated, because there is at least one MrOwnershipShare that is not a number.", LineNumber, spuMrInvalid);
            }
            else if (spuMrShare > 10000)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for mechanical rights [" + (Convert.ToDouble(spuMrShare) / 100d).ToString() + "%] is above 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SPU_OPU_RecordBase) }, "MrOwnershipShare"));
            }

            if (spuSrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for synchronisation rights could not be calculated, because there is at least one SrOwnershipShare that is not a number.", LineNumber, spuSrInvalid);
            }
            else if (spuSrShare > 10000)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 4, "Total ownership shares of all SPU and OPU records for synchronisation rights [" + (Convert.ToDouble(spuSrShare) / 100d).ToString() + "%] is above 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SPU_OPU_RecordBase) }, "SrOwnershipShare"));
            }
            #endregion

            #region SWR
            // Uses the same parsing as the publisher block, applied to records deriving from
            // SWR_OWR_RecordBase. These totals and invalid lists are reused by the combined check
            // further down.
            int swrPrShare = 0;
            ValidatedFields swrPrInvalid = new ValidatedFields();
            int swrMrShare = 0;
            ValidatedFields swrMrInvalid = new ValidatedFields();
            int swrSrShare = 0;
            ValidatedFields swrSrInvalid = new ValidatedFields();

            foreach (TransactionRecordBase record in transaction.Records)
            {
                if (record is SWR_OWR_RecordBase swr)
                {
                    int share;
                    if (Int32.TryParse(swr.PrOwnershipShare, out share)) swrPrShare += share; else swrPrInvalid.Add(swr, "PrOwnershipShare");
                    if (Int32.TryParse(swr.MrOwnershipShare, out share)) swrMrShare += share; else swrMrInvalid.Add(swr, "MrOwnershipShare");
                    if (Int32.TryParse(swr.SrOwnershipShare, out share)) swrSrShare += share; else swrSrInvalid.Add(swr, "SrOwnershipShare");
                }
            }

            // The writers' performing total must be exactly 0 or lie between 4994 and 10006
            // inclusive. That is 50% to 100%, with a margin of six hundredths on each side. For
            // example, 4993 gives error 7 showing 49.93%, while 4994 passes. A total of 0 passes
            // because the first clause requires a positive value.
            if (swrPrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for performing rights could not be calculated, because there is at least one PrOwnershipShare that is not a number.", LineNumber, swrPrInvalid);
            }
            else if ((swrPrShare > 0 && swrPrShare < 4994) || swrPrShare > 10006)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for performing rights [" + (Convert.ToDouble(swrPrShare) / 100d).ToString() + "%] is neither 0% nor between 50% and 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase) }, "PrOwnershipShare"));
            }

            if (swrMrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for mechanical rights could not be calculated, because there is at least one MrOwnershipShare that is not a number.", LineNumber, swrMrInvalid);
            }
            else if (swrMrShare > 10006)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for mechanical rights [" + (Convert.ToDouble(swrMrShare) / 100d).ToString() + "%] is above 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase) }, "MrOwnershipShare"));
            }

            if (swrSrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for synchronisation rights could not be calculated, because there is at least one SrOwnershipShare that is not a number.", LineNumber, swrSrInvalid);
            }
            else if (swrSrShare > 10006)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 7, "Total ownership shares of all SWR and OWR records for synchronisation rights [" + (Convert.ToDouble(swrSrShare) / 100d).ToString() + "%] is above 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase) }, "SrOwnershipShare"));
            }
            #endregion

            #region check MOD 
            // For MOD versions, at least one writer must carry AR, AD, SR, SA or TR, and the scan
            // breaks at the first match. The same flag is reused by later blocks, each of which
            // resets it first.
            bool found = false;
            if (this.VersionType.Equals("MOD"))
            {
                foreach (TransactionRecordBase record in transaction.Records)
                {
                    if (record is SWR_OWR_RecordBase swr)
                    {
                        if (swr.WriterDesignationCode.Equals("AR") || swr.WriterDesignationCode.Equals("AD") || swr.WriterDesignationCode.Equals("SR") || swr.WriterDesignationCode.Equals("SA") || swr.WriterDesignationCode.Equals("TR"))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 8, "No record with an apropriate Writer Designation Code found.", LineNumber, ValidatedFields.Create(this, "VersionType"));
                }
            }
            #endregion

            #region Total shares
            // The combined totals add writers and publishers for each right. If either group had
            // an unparsable share, error 9 lists both groups' bad fields merged, so the same field
            // may already have produced error 4 or 7 above. Otherwise the sum must be 0 or within
            // six of 10000: 6000 + 3997 = 9997 passes, while 6000 + 3990 = 9990 is off by ten and
            // fails.
            if (swrPrInvalid.Count > 0 || spuPrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for performing rights could not be calculated, because there is at least one PrOwnershipShare that is not a number.", LineNumber, ValidatedFields.Merge(new ValidatedFields[] { spuPrInvalid, swrPrInvalid }));
            }
            else if (swrPrShare + spuPrShare != 0 && Math.Abs(swrPrShare + spuPrShare - 10000) > 6)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for performing rights [" + (Convert.ToDouble(swrPrShare + spuPrShare) / 100d).ToString() + "%] is neither 0% nor 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase), typeof(SPU_OPU_RecordBase) }, "PrOwnershipShare"));
            }

            if (swrMrInvalid.Count > 0 || spuMrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for mechanical rights could not be calculated, because there is at least one MrOwnershipShare that is not a number.", LineNumber, ValidatedFields.Merge(new ValidatedFields[] { spuMrInvalid, swrMrInvalid }));
            }
            else if (swrMrShare + spuMrShare != 0 && Math.Abs(swrMrShare + spuMrShare - 10000) > 6)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for mechanical rights [" + (Convert.ToDouble(swrMrShare + spuMrShare) / 100d).ToString() + "%] is neither 0% nor 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase), typeof(SPU_OPU_RecordBase) }, "MrOwnershipShare"));
            }

            if (swrSrInvalid.Count > 0 || spuSrInvalid.Count > 0)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for synchronisation rights could not be calculated, because there is at least one SrOwnershipShare that is not a number.", LineNumber, ValidatedFields.Merge(new ValidatedFields[] { spuSrInvalid, swrSrInvalid }));
            }
            else if (swrSrShare + spuSrShare != 0 && Math.Abs(swrSrShare + spuSrShare - 10000) > 6)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 9, "Total ownership shares for synchronisation rights [" + (Convert.ToDouble(swrSrShare + spuSrShare) / 100d).ToString() + "%] is neither 0% nor 100%, which is not allowed.", LineNumber, ValidatedFields.CreateValidatedFieldItemForShare(transaction.Records, new HashSet<Type> { typeof(SWR_OWR_RecordBase), typeof(SPU_OPU_RecordBase) }, "SrOwnershipShare"));
            }
            #endregion

            #region Writers
            // The flag must be reset here because the MOD block may have left it true, and without
            // the reset a transaction with no writer would go unreported.
            found = false;
            foreach (TransactionRecordBase record in transaction.Records)
            {
                if (record is SWR_OWR_RecordBase)
                {
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 10, "No SWR or OWR record found within the transaction.", LineNumber, ValidatedFields.Create(this, ""));
            }

            // Error 13 requires at least one writer coded CA, A or C, whatever the version type.
            found = false;
            foreach (TransactionRecordBase record in transaction.Records)
            {
                if (record is SWR_OWR_RecordBase swr)
                {
                    if (swr.WriterDesignationCode.Equals("CA") || swr.WriterDesignationCode.Equals("A") || swr.WriterDesignationCode.Equals("C"))
                    {
                        found = true;
                        break;
                    }
                }
            }
            if (!found)
            {
                base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 13, "No writer with Designation Code [CA], [C] or [A] found within the transaction.", LineNumber, ValidatedFields.Create(this, ""));
            }

            // For ORI versions the MOD rule is reversed: any writer coded AR, AD, SR, SA or TR is
            // error 20. The break leaves writer pointing at the first such record, and its code
            // and line number feed both the message and the highlighted fields.
            if (this.VersionType.Equals("ORI"))
            {
                found = false;
                string designationCode = string.Empty;
                int designationLineNumber = 0;
                SWR_OWR_RecordBase writer = null;
                foreach (TransactionRecordBase record in transaction.Records)
                {
                    writer = record as SWR_OWR_RecordBase;
                    if (writer != null)
                    {
                        if (writer.WriterDesignationCode.Equals("AR") || writer.WriterDesignationCode.Equals("AD") || writer.WriterDesignationCode.Equals("SR") || writer.WriterDesignationCode.Equals("SA") || writer.WriterDesignationCode.Equals("TR"))
                        {
                            found = true;
                            designationCode = writer.WriterDesignationCode;
                            designationLineNumber = writer.LineNumber;
                            break;
                        }
                    }
                }
                if (found)
                {
                    base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 20, "Version Type is [ORI], but there is a writer with Designation Code [" + designationCode + "] in line [" + designationLineNumber.ToString() + "] found within the transaction.", LineNumber, ValidatedFields.Create(this, "VersionType", writer, "WriterDesignationCode"));
                }
            }
            #endregion

            #region Film work
            // The flag is reset again for the FM check. The scan runs only for work type FM, where
            // at least one ORN record must have a non-blank ProductionTitle; otherwise the result
            // is error 36.
            found = false;
            // The loop stops at the first ORN record with a production title.
            if (this.CwrWorkType.Equals("FM"))
            {
                foreach (TransactionRecordBase record in transaction.Records)
                {
                    if (record is ORN_WorkOrigin origin)
                    {
                        if (!String.IsNullOrWhiteSpace(origin.ProductionTitle))
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Error, 36, "CWR Work Type is [FM], but there no ORN record with a Production Title found within the transaction.", LineNumber, ValidatedFields.Create(this, "CwrWorkType"));
                }
            }
            #endregion

            // The duplicate work number check needs the CWR manager's index across the whole file.
            // With any other manager this check is skipped. The current record is removed from a
            // copy of the returned set so that it does not count as its own duplicate.
            if (validationManager is CwrValidationManager cwrValidationManager)
            {
                HashSet<NwrRevIswExcRecord> otherRecords = new HashSet<NwrRevIswExcRecord>(cwrValidationManager.GetTransactionsWithSubmitterWorkNumber(SubmitterWorkNumber));
                otherRecords.Remove(this);
                if (otherRecords.Count > 0)
                {
                    // The other headers' line numbers are joined with commas, in the order the set
                    // yields them. A duplicate work number is reported as a warning, not an error.
                    base.ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 3, "The Submitter Work Number [" + SubmitterWorkNumber + "] appears in another Work Record in line(s) [" + IListExtension.ToDisplay(otherRecords.Select(x => x.LineNumber), ",") + "].", LineNumber, ValidatedFields.Create(this, "SubmitterWorkNumber"));
                }
            }

            // For SER works, the Duration text must parse as a TimeSpan that is not zero. A zero
            // span and a failed parse both give warning 7, each with its own wording.
            if (this.MusicalWorkDistributionCategory.Equals("SER"))
            {
                if (TimeSpan.TryParse(this.Duration,out TimeSpan span))
                {
                    if (span==new TimeSpan(0,0,0))
                    {
                        ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 7, "Musical Work Distribution Category is [SER], but Duration is zero.", LineNumber, ValidatedFields.Create(this, "MusicalWorkDistributionCategory", this, "Duration"));
                    }
                }
                else
                {
                    ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 7, "Musical Work Distribution Category is [SER], but the Duration ["+Duration+"] is not a valid date.", LineNumber, ValidatedFields.Create(this, "MusicalWorkDistributionCategory", this, "Duration"));
                }

            }
            // The outer if has no braces, so the else belongs to the inner blank check. A missing
            // arrangement therefore warns only for MOD versions, and non-MOD headers skip both
            // branches. A non-blank value is looked up in the "Music Arrangement" table, the same
            // name the property's DataType attribute uses, and a null lookup result means the code
            // is unknown.
            if (this.VersionType.Equals("MOD"))
                if (!String.IsNullOrWhiteSpace(this.MusicArrangement))
                {
                    if (BradetroCodes.Instance.GetInformationByCode("Music Arrangement", MusicArrangement, validationManager.Log) == null)
                    {
                        ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 14, "Version Type is [MOD], but Music Arrangement [" + this.MusicArrangement + "] is not a valid value.", LineNumber, ValidatedFields.Create(this, "VersionType", this, "MusicArrangement"));
                    }
                }
                else
                {
                    ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 14, "Version Type is [MOD], but Music Arrangement is empty.", LineNumber, ValidatedFields.Create(this, "VersionType", this, "MusicArrangement"));
                }

            // Lyric adaptation follows the same structure: a MOD version needs a non-blank value
            // that its table knows, or warning 15 is raised.
            if (this.VersionType.Equals("MOD"))
                if (!String.IsNullOrWhiteSpace(this.LyricAdaptation))
                {
                    if (BradetroCodes.Instance.GetInformationByCode("Lyric Adaptation", LyricAdaptation, validationManager.Log) == null)
                    {
                        ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 15, "Version Type is [MOD], but Lyric Adaptation [" + this.LyricAdaptation + "] is not a valid value.", LineNumber, ValidatedFields.Create(this, "VersionType", this, "LyricAdaptation"));
                    }
                }
                else
                {
                    ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 15, "Version Type is [MOD], but Lyric Adaptation is empty.", LineNumber, ValidatedFields.Create(this, "VersionType", this, "LyricAdaptation"));
                }

            // Warning 18: once a composite type is entered, the count must parse and be at least
            // 2. For example, type MED with count "001" gives warning 18 here and warning 20
            // below, while count "000" warns here but skips the next block.
            if (!String.IsNullOrWhiteSpace(this.CompositeType))
            {
                if (Int32.TryParse(this.CompositeComponentCount, out int cccValue))
                {
                    if (cccValue<2)
                    {
                        ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 18,"Component Type is entered, but Composite Component Count is ["+cccValue.ToString()+"] (must be greater than 1).", LineNumber, ValidatedFields.Create(this,"CompositeType",this,"CompositeComponentCount"));
                    }
                }
                else
                {
                    ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 18, "Component Type is entered, but Composite Component Count ["+CompositeComponentCount+"] is not a valid number.", LineNumber, ValidatedFields.Create(this, "CompositeType", this, "CompositeComponentCount"));
                }
            }
            // Warning 19 checks the opposite direction: a positive count needs a non-blank
            // composite type that the "Composite Type" table knows. A count of 0 or less skips
            // this check, and Create writes "000" for a work with no components.
            if (Int32.TryParse(this.CompositeComponentCount, out int ccc))
            {
                if (ccc > 0)
                    if (!String.IsNullOrWhiteSpace(this.CompositeType))
                    {
                        if (BradetroCodes.Instance.GetInformationByCode("Composite Type", CompositeType, validationManager.Log) == null)
                        {
                            ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 19, "Composite Component Count is entered, but Composite Type [" + this.CompositeType + "] is not a valid value.", LineNumber, ValidatedFields.Create(this, "CompositeComponentCount", this, "CompositeType"));
                        }

                    }
                    else
                    {
                        ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 19, "Composite Component Count is entered, but Composite Type is not.", LineNumber, ValidatedFields.Create(this, "CompositeComponentCount", this, "CompositeType"));
                    }
            }
            // This runs regardless of composite type. A count of exactly 1 warns, and any entered
            // count that does not parse warns, so an unparsed count can be reported by both this
            // block and the one above; a blank count is not entered.
            if (Int32.TryParse(this.CompositeComponentCount,out int cc))
            {
                if (cc==1)
                {
                    ValidationResult.Add("NWR/REV/ISW/EXC",ValidationLevel.Warning,20,"Composite Component Count is entered, but is ["+cc.ToString()+"].",LineNumber,ValidatedFields.Create(this,"CompositeComponentCount"));
                }
            }
            else if (!String.IsNullOrWhiteSpace(this.CompositeComponentCount))
            {
                ValidationResult.Add("NWR/REV/ISW/EXC", ValidationLevel.Warning, 20, "Composite Component Count is entered, but [" + CompositeComponentCount + "] is not a number.", LineNumber, ValidatedFields.Create(this, "CompositeComponentCount"));
            }

            
        }

        #region Properties



        /// <summary>
        /// For each StringPosition, the first value plus the second equals the next field's first
        /// value; for example, 19 + 60 = 79 for the language code. The fields therefore follow one
        /// another without gaps, and the last field ends where 259 + 1 = 260.
        /// </summary>
        [StringPosition(19, 60)]
        [Mandatory, JsonShort("ttl")]
        public string WorkTitle { get; set; }

        [StringPosition(79, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup,RejectionLevel.Field,"CIS Language Code"),JsonShort("lng")]
        public string LanguageCode { get; set; }

        /// <summary>
        /// The duplicate check in FieldLevelValidation looks up this value through the CWR
        /// validation manager, so changing it changes which headers count as duplicates.
        /// </summary>
        [StringPosition(81, 14)]
        [Mandatory, JsonShort("swn")]
        public string SubmitterWorkNumber { get; set; }

        [StringPosition(95, 11)]
        [JsonShort("isw")]
        public string Iswc { get; set; }

        [StringPosition(106, 8)]
        [JsonShort("cdt")]
        public string CopyrightDate { get; set; }

        [StringPosition(114, 12)]
        [JsonShort("crn")]
        public string CopyrightNumber { get; set; }


        /// <summary>
        /// Drives the SER rules: an INS record must exist, and Duration must parse to a non-zero
        /// time.
        /// </summary>
        [StringPosition(126, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Musical Work Distribution Category")]
        [Mandatory, JsonShort("mwd")]
        public string MusicalWorkDistributionCategory { get; set; }

        /// <summary>
        /// Six characters wide. Create fills it from the work's duration with the colons removed.
        /// </summary>
        [StringPosition(129, 6)]
        [JsonShort("dur")]
        public string Duration { get; set; }

        [StringPosition(135, 1)]
        [Mandatory, JsonShort("rci")]
        public string RecordedIndicator { get; set; }

        [StringPosition(136, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Text Music Relationship")]
        [JsonShort("tmr")]
        public string TextMusicRelationShip { get; set; }

        /// <summary>
        /// Validated twice, through its DataType lookup and again by warning 19, and tied to the
        /// component count by warning 18.
        /// </summary>
        [StringPosition(139, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Composite Type")]
        [JsonShort("cmt")]
        public string CompositeType { get; set; }

        /// <summary>
        /// ORI and MOD select opposite writer-designation rules, and MOD additionally requires
        /// arrangement and adaptation values. Create writes only these two values.
        /// </summary>
        [StringPosition(142, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Version Type")]
        [Mandatory]
        [JsonShort("vrt")]
        public string VersionType { get; set; }

        [StringPosition(145, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Excerpt Type")]
        [JsonShort("ext")]
        public string ExcerptType { get; set; }

        /// <summary>
        /// The table name in this attribute is the same string FieldLevelValidation passes to
        /// GetInformationByCode for MOD versions.
        /// </summary>
        [StringPosition(148, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Music Arrangement")]
        [JsonShort("mar")]
        public string MusicArrangement { get; set; }

        [StringPosition(151, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "Lyric Adaptation")]
        [JsonShort("lya")]
        public string LyricAdaptation { get; set; }

        [StringPosition(154, 30)]
        [JsonShort("cnt")]
        public string ContactName { get; set; }

        [StringPosition(184, 10)]
        [JsonShort("cni")]
        public string ContactID { get; set; }

        /// <summary>
        /// Only the value FM triggers a rule, the ORN production title check. Create always writes
        /// an empty string, so headers built there never reach that check.
        /// </summary>
        [StringPosition(194, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CWR Work Type")]
        [JsonShort("wrt")]
        public string CwrWorkType { get; set; }

        [StringPosition(196, 1)]
        [JsonShort("gri")]
        public string GrandRightsIndicator { get; set; }

        /// <summary>
        /// Three characters wide and kept as text. FieldLevelValidation parses it separately in
        /// three blocks.
        /// </summary>
        [StringPosition(197, 3)]
        [JsonShort("ccc")]
        public string CompositeComponentCount { get; set; }

        [StringPosition(200, 8)]
        [JsonShort("dpp")]
        public string DateOfPublicationOfPrintedEdition { get; set; }

        [StringPosition(208, 1)]
        [JsonShort("exc")]
        public string ExceptionalClause { get; set; }

        [StringPosition(209, 25)]
        [JsonShort("opn")]
        public string OpusNumber { get; set; }

        [StringPosition(234, 25)]
        [JsonShort("cat")]
        public string CatalogueNumber { get; set; }

        [StringPosition(259, 1)]
        [JsonShort("prf")]
        public string PriorityFlag { get; set; }

        #endregion

        #region Static Helper Methods
        /// <summary>
        /// Initializes the header record fields from the given work.
        /// </summary>
        protected static void Create(NwrRevIswExcRecord headerRecord, Work work, string businessContactName, string businessContactId, Log log)
        {
            headerRecord.WorkTitle = work.NameDisplay;
            headerRecord.LanguageCode = work.TextLanguage;
            headerRecord.SubmitterWorkNumber = work.InternalID;
            headerRecord.Iswc = work.Iswc;
            headerRecord.CopyrightDate = GetOriginalCopyrightDate(work, log);
            headerRecord.CopyrightNumber = GetOriginalCopyrightNumber(work, log);
            // A mapper returns null for an enum value without a case; the error is logged inside
            // the mapper and the null is stored as it is.
            headerRecord.MusicalWorkDistributionCategory = MusicalWorkDistributionCategory2CwrCode(work.MusicalWorkDistributionCategory, log);
            // For example, "00:03:30" becomes "000330", which fits the six-character Duration
            // field.
            headerRecord.Duration = work.Duration.Replace(":", "");
            headerRecord.RecordedIndicator = Converter.NullableBool2Cwr(work.IsWorkRecorded, true);
            headerRecord.TextMusicRelationShip = TextMusicRelationship2CwrCode(work.TextMusicRelationship, log);
            headerRecord.CompositeType = CompositeType2CwrCode(work.CompositeType, log);
            // Only an explicit false gives MOD; every other value gives ORI.
            headerRecord.VersionType = work.IsOriginalWork == false ? "MOD" : "ORI";
            headerRecord.ExcerptType = ExcerptType2CwrCode(work.WorkExcerptType, log);
            headerRecord.MusicArrangement = MusicArrangementType2CwrCode(work.MusicArrangementType, log);
            headerRecord.LyricAdaptation = LyricAdaptation2CwrCode(work.LyricAdaptationType, log);
            headerRecord.ContactName = businessContactName;
            headerRecord.ContactID = businessContactId;
            headerRecord.CwrWorkType = "";


            headerRecord.GrandRightsIndicator = "";
            // For example, three components become "003" and zero components become "000". Counts
            // above 999 produce four or more digits.
            headerRecord.CompositeComponentCount = work.CompositeComponents.Count.ToString("000");
            headerRecord.DateOfPublicationOfPrintedEdition = "";
            headerRecord.ExceptionalClause = Converter.NullableBool2Cwr(work.ExceptionalClauseGEMA, true);
            headerRecord.OpusNumber = "";
            headerRecord.CatalogueNumber = "";
            headerRecord.PriorityFlag = "";

        }

        /// <summary>
        /// Each mapper returns a CWR code for a known value and an empty string for NotSet. For any
        /// other value it logs an internal error and returns null, so a caller can tell "not set"
        /// apart from "not mappable".
        /// </summary>
        private static string LyricAdaptation2CwrCode(EnumLyricAdaptationType lyricAdaptationType, Log log)
        {
            switch (lyricAdaptationType)
            {
                case EnumLyricAdaptationType.AdaptationCreatedFromLyric:
                    return "ADL";
                case EnumLyricAdaptationType.Modified:
                    return "MOD";
                case EnumLyricAdaptationType.New:
                    return "NEW";
                case EnumLyricAdaptationType.NonMusical:
                    return "NON";
                case EnumLyricAdaptationType.Original:
                    return "ORI";
                case EnumLyricAdaptationType.OriginalAbstract:
                    return "REP";
                case EnumLyricAdaptationType.Translated:
                    return "TRA";
                case EnumLyricAdaptationType.Unstructured:
                    return "UNS";
                case EnumLyricAdaptationType.NotSet:
                    return string.Empty;
                default:
                    log.Add("Lyric adaptation type [" + lyricAdaptationType.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        /// <summary>
        /// Follows the same three-way pattern as the lyric mapper: a code, an empty string for
        /// NotSet, or null with a logged error.
        /// </summary>
        private static string MusicArrangementType2CwrCode(EnumMusicArrangementType musicArrangementType, Log log)
        {
            switch (musicArrangementType)
            {
                case EnumMusicArrangementType.Adaption:
                    return "ADM";
                case EnumMusicArrangementType.Arrangement:
                    return "ARR";
                case EnumMusicArrangementType.New:
                    return "NEW";
                case EnumMusicArrangementType.Original:
                    return "ORI";
                case EnumMusicArrangementType.Unstructured:
                    return "UNS";
                case EnumMusicArrangementType.NotSet:
                    return string.Empty;
                default:
                    log.Add("Music arrangement type [" + musicArrangementType.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        /// <summary>
        /// Only two values have codes here, so every other value besides NotSet ends in the logged
        /// error and null.
        /// </summary>
        private static string ExcerptType2CwrCode(EnumWorkExcerptType workExcerptType, Log log)
        {
            switch (workExcerptType)
            {
                case EnumWorkExcerptType.Movement:
                    return "MOV";
                case EnumWorkExcerptType.Unknown:
                    return "UEX";
                case EnumWorkExcerptType.NotSet:
                    return string.Empty;
                default:
                    log.Add("Work excerpt type [" + workExcerptType.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        /// <summary>
        /// Uses the literal "" for NotSet, which has the same value as string.Empty in the other
        /// mappers.
        /// </summary>
        private static string CompositeType2CwrCode(EnumWorkCompositeType compositeType, Log log)
        {
            switch (compositeType)
            {
                case EnumWorkCompositeType.Medley: return "MED";
                case EnumWorkCompositeType.PotPourri: return "POT";
                case EnumWorkCompositeType.Score: return "COS";
                case EnumWorkCompositeType.Unstructured: return "UCO";
                case EnumWorkCompositeType.NotSet:
                    return "";
                default:
                    log.Add("Work composite type [" + compositeType.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        private static string TextMusicRelationship2CwrCode(EnumTextMusicRelationShip textMusicRelationship, Log log)
        {
            switch (textMusicRelationship)
            {
                case EnumTextMusicRelationShip.MusicOnly:
                    return "MUS";
                case EnumTextMusicRelationShip.MusicWithText:
                    return "MTX";
                case EnumTextMusicRelationShip.TextOnly:
                    return "TXT";
                case EnumTextMusicRelationShip.NotSet:
                    return string.Empty;
                default:
                    log.Add("Text music relationship [" + textMusicRelationship.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        /// <summary>
        /// Unlike the other mappers, NotSet does not give an empty string. It logs an escalation
        /// and falls back to UNC, which keeps the Mandatory category field filled.
        /// </summary>
        private static string MusicalWorkDistributionCategory2CwrCode(EnumMusicalWorkDistributionCategory musicalWorkDistributionCategory, Log log)
        {
            switch (musicalWorkDistributionCategory)
            {
                case EnumMusicalWorkDistributionCategory.Jazz:
                    return "JAZ";
                case EnumMusicalWorkDistributionCategory.Pop:
                    return "POP";
                case EnumMusicalWorkDistributionCategory.Serious:
                    return "SER";
                case EnumMusicalWorkDistributionCategory.Unclassified:
                    return "UNC";
                case EnumMusicalWorkDistributionCategory.NotSet:
                    log.Add("Musical work distribution category not set. Defaulting to [Unclassified]", EnumLogLevel.Escalation, LogMsgType.DataNotSet);
                    return "UNC";
                default:
                    log.Add("Musical work distribution category [" + musicalWorkDistributionCategory.ToString() + "] is unknown. Unable to create CWR.", EnumLogLevel.Error, LogMsgType.Internal);
                    return null;
            }
        }

        /// <summary>
        /// Keeps the society work number of the registration with the earliest non-null
        /// RegistrationDate. Because the comparison is strict, on a tie the entry met first wins.
        /// Entries without a date are ignored, and if none has one the result is an empty string.
        /// </summary>
        private static string GetOriginalCopyrightNumber(Work work, Log log)
        {

            DateTime? originalRegistrationDate = null;
            WorkRegisteredWithSociety firstRegisteredWorkRegisteredWithSociety = null;

            foreach (WorkRegisteredWithSociety wrwso in work.WorkRegisteredWithSocieties)
            {
                if (wrwso.RegistrationDate != null && (originalRegistrationDate == null || wrwso.RegistrationDate.Value < originalRegistrationDate))
                {
                    originalRegistrationDate = wrwso.RegistrationDate.Value;
                    firstRegisteredWorkRegisteredWithSociety = wrwso;
                }
            }
            return firstRegisteredWorkRegisteredWithSociety == null ? string.Empty : firstRegisteredWorkRegisteredWithSociety.SocietyWorkNumber;
        }

        private static string GetOriginalCopyrightDate(Work work, Log log)
        {
            DateTime? originalRegistrationDate = null;

            foreach (WorkRegisteredWithSociety wrwso in work.WorkRegisteredWithSocieties)
            {
                if (wrwso.RegistrationDate != null && (originalRegistrationDate == null || wrwso.RegistrationDate.Value < originalRegistrationDate))
                    originalRegistrationDate = wrwso.RegistrationDate.Value;
            }

            return originalRegistrationDate == null ? string.Empty : Converter.DateTime2CwrDateString(originalRegistrationDate);
        }
        #endregion

    }
}
