/*
 * Models a REC recording-detail line and builds one from a Recording. Validation raises a single
 * error only when all ten listed fields are empty, so one filled field is enough to pass. The
 * factory fills only the release date and duration, and either one, if non-empty, satisfies that
 * rule on its own.
 */
using System.Collections.Generic;
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("REC")]
    public class REC_RecordingDetail : TransactionRecordBase
    {
        public REC_RecordingDetail() : base("REC") { }

        public REC_RecordingDetail(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("REC", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Uses IsNullOrEmpty, so a field that holds only spaces counts as filled and lets the
            // record pass.
            if (string.IsNullOrEmpty(Ean) &&
                string.IsNullOrEmpty(FirstAlbumLabel) &&
                string.IsNullOrEmpty(FirstAlbumTitle) &&
                string.IsNullOrEmpty(FirstReleaseCatalogNumber) &&
                string.IsNullOrEmpty(FirstReleaseDate) &&
                string.IsNullOrEmpty(FirstReleaseDuration) &&
                string.IsNullOrEmpty(Isrc) &&
                string.IsNullOrEmpty(MediaType) &&
                string.IsNullOrEmpty(RecordingFormat) &&
                string.IsNullOrEmpty(RecordingTechnique))
            {
                // All ten fields are linked to the one error, since no single field is at fault on
                // its own.
                ValidatedFields fields = new ValidatedFields();
                fields.Add(this, nameof(Ean));
                fields.Add(this, nameof(FirstAlbumLabel));
                fields.Add(this, nameof(FirstAlbumTitle));
                fields.Add(this, nameof(FirstReleaseCatalogNumber));
                fields.Add(this, nameof(FirstReleaseDate));
                fields.Add(this, nameof(FirstReleaseDuration));
                fields.Add(this, nameof(Isrc));
                fields.Add(this, nameof(MediaType));
                fields.Add(this, nameof(RecordingFormat));
                fields.Add(this, nameof(RecordingTechnique));

                ValidationResult.Add("REC", ValidationLevel.Error, 1, $"All fields are empty.", LineNumber, fields);
            }
        }

        /// <summary>
        /// Start positions here are not contiguous: the date covers 19 to 26 while the duration
        /// starts at 87, so each position must be read from its attribute rather than worked out
        /// from its neighbours.
        /// </summary>
        [StringPosition(19, 8)]
        [JsonShort("frd")]
        public string FirstReleaseDate { get; set; }

        [StringPosition(87, 6)]
        [JsonShort("dur")]
        public string FirstReleaseDuration { get; set; }

        [StringPosition(98, 60)]
        [JsonShort("fat")]
        public string FirstAlbumTitle { get; set; }

        [StringPosition(158, 60)]
        [JsonShort("fal")]
        public string FirstAlbumLabel { get; set; }

        [StringPosition(218, 18)]
        [JsonShort("cat")]
        public string FirstReleaseCatalogNumber { get; set; }

        [StringPosition(236, 13)]
        [DefaultFormat(DefaultFormatEnumeration.Ean13)]
        [JsonShort("ean")]
        public string Ean { get; set; }

        [StringPosition(249, 12)]
        [DefaultFormat(DefaultFormatEnumeration.Isrc)]
        [JsonShort("isr")]
        public string Isrc { get; set; }

        /// <summary>
        /// The three lookup fields sit back to back at 261, 262 and 263, and each is checked at
        /// Record rejection level.
        /// </summary>
        [StringPosition(261, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Recording Format")]
        [JsonShort("rfm")]
        public string RecordingFormat { get; set; }

        [StringPosition(262, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Recording Technique")]
        [JsonShort("rtc")]
        public string RecordingTechnique { get; set; }

        [StringPosition(263, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "BIEM/BRADETRO Media Type")]
        [JsonShort("mdt")]
        public string MediaType { get; set; }

        /// <summary>
        /// Copies the recording's date and duration strings unchanged; the widths for these fields,
        /// 8 and 6, come from their position attributes.
        /// </summary>
        public static REC_RecordingDetail CreateFromWelrano(Recording recording, IEnumerable<Release> releases, Log log)
        {
            REC_RecordingDetail me = new REC_RecordingDetail();

            me.FirstReleaseDate = recording.ReleaseDate;
            me.FirstReleaseDuration = recording.Duration;

            return me;
        }
    }
}
