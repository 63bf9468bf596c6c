/*
 * Turns Bradetro-EDI input (a file path, an open stream or a list of text rows) into a flat list
 * of records and then into a nested transmission of groups and transactions, logging progress and
 * validation findings along the way. The manager reads all rows, builds one record per row through
 * the record factory, then creates a worker-data object over that flat list and walks it through a
 * chain of state methods: transmission header, group header, transactions, group trailer, then
 * either another group header or the transmission trailer. The worker data keeps the shared
 * cursor, buffers MSG records until the next matching record takes them, and caches runs of
 * transaction records so each transaction is looked up rather than rescanned. Each public Parse
 * call either returns its result directly or, in async mode, returns null and delivers the result
 * later through ParserFinished from a BackgroundWorker. The start time and start log live in
 * instance fields that every Parse call resets.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Records;
using DevFsFunctions.Logging;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Extensions;
using System.Linq;
using SeldeTo.EDI.Meta;

namespace SeldeTo.EDI
{
	/// <summary>
	/// Cursor-based view over one parse's flat record list, shared by the hierarchy state methods
	/// of the manager; every read and advance goes through the single cursor, so the order of calls
	/// decides which record each state sees.
	/// </summary>
	public class BradetroEDIParserWorkerData
	{
		private int _cursor;
		/// <summary>
		/// MSG records skipped by GetCurrentItem wait here and are attached to the next record
		/// actually returned, or to the first record skipped in RollForwardToTransactionStart.
		/// </summary>
		List<MSG_Message> _pendingMessages;
		private List<BradetroEDIRecordBase> _records;
		/// <summary>
		/// Maps the first record of each run of consecutive transaction records sharing a
		/// transaction number to the whole run, including that first record.
		/// </summary>
		private Dictionary<TransactionRecordBase, List<TransactionRecordBase>> _transactionCache;

		public BradetroEDIParserWorkerData(List<BradetroEDIRecordBase> records, ValidationResult validation)
		{
			_cursor = 0;
			_pendingMessages = new List<MSG_Message>();
			_records = records;
			// Built once up front, so GetTransaction is a lookup and later cursor moves do not
			// change the runs.
			_transactionCache = CreateCache(records);
			this.Validation = validation;
		}

		/// <summary>
		/// Walks the records once, starting a new run whenever the transaction number changes or
		/// after any non-transaction record. For example, records A1, A1, X, A1, B2 (letter =
		/// number, X = non-transaction) give three runs: the first A1 with two entries, the second
		/// A1 with one, and B2 with one.
		/// </summary>
		private Dictionary<TransactionRecordBase, List<TransactionRecordBase>> CreateCache(List<BradetroEDIRecordBase> records)
		{
			Dictionary<TransactionRecordBase, List<TransactionRecordBase>> runs = new Dictionary<TransactionRecordBase, List<TransactionRecordBase>>();
			List<TransactionRecordBase> currentRun = null;

			string lastTransactionNumber = string.Empty;
            foreach (var item in records)
			{
				if (item is TransactionRecordBase transactionRecord)
				{
					if (!lastTransactionNumber.Equals(transactionRecord.TransactionNumber))
					{
						currentRun = new List<TransactionRecordBase> { transactionRecord };
						runs.Add(transactionRecord, currentRun);
						lastTransactionNumber = transactionRecord.TransactionNumber;
					}
					else
					{
						currentRun?.Add(transactionRecord);
					}
				}
				else
				{
					// Resetting here makes the same number after an interruption start a new run
					// instead of joining the earlier one.
					lastTransactionNumber = string.Empty;
				}
			}

			return runs;
		}

		public ValidationResult Validation { get; private set; }

		public bool CursorInRange
		{
			get
			{
				if (_cursor >= 0 && _cursor < _records.Count)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public void NextRecord()
		{
			_cursor++;
		}

		/// <summary>
		/// Moves past the current transaction. If the cursor is not on a transaction record, it
		/// only forwards to the next transaction record (or past the end) and stops there.
		/// Otherwise it skips every following record with the same number and stops on the first
		/// record that is not a transaction record or has another number.
		/// </summary>
		public void NextTransaction()
		{
			var curr = _records.ElementAtOrDefault(_cursor) as TransactionRecordBase;
			// Captured before the loop, because curr is reassigned while forwarding and the return
			// below must depend on the starting record.
			bool currentIsNull = (curr == null);

			//forward until the next transaction-start record is reached
			while (curr == null && CursorInRange)
			{
				_cursor++;
				curr = _records.ElementAtOrDefault(_cursor) as TransactionRecordBase;
			}

			if (currentIsNull)
				return;

			//forward the cursor until the transaction number changes
			string number = curr.TransactionNumber;
			// Ends because ElementAtOrDefault yields null once the cursor passes the end, which
			// the cast keeps as null.
			while (true)
			{
				_cursor++;
				TransactionRecordBase tr = _records.ElementAtOrDefault(_cursor) as TransactionRecordBase;
				if (tr == null)
					return;
				else if (!number.Equals(tr.TransactionNumber))
					return;
			}
		}

		/// <summary>
		/// Starting from the record before the cursor, every following transaction record whose
		/// number matches its predecessor is reported as unexpected, added to the transaction's
		/// skipped entries, and stepped over. It returns at once at index zero or when the previous
		/// record is not a transaction record.
		/// </summary>
		public void RollForwardToTransactionStart(TransactionBase currentTransaction)
		{
			if (_cursor == 0)
				return;

			// Steps back only to read the previous record and restores the cursor straight after.
			_cursor--;
			TransactionRecordBase prev = CurrentItem<TransactionRecordBase>();
			_cursor++;

			if (prev == null)
			{
				return;
			}

			for (
				TransactionRecordBase curr = CurrentItem<TransactionRecordBase>();
				curr != null &&
				prev.TransactionNumber == curr.TransactionNumber;
				curr = CurrentItem<TransactionRecordBase>()
				)
			{
				if (_pendingMessages.Count > 0)
				{
					curr.Messages.AddRange(_pendingMessages);
					_pendingMessages.Clear();
				}

				currentTransaction.ValidationResult.Add("Transaction", ValidationLevel.Transaction, 3, "There is an unexpected [" + curr.RecordType + "] after a [" + prev.RecordType + "].", _cursor, ValidatedFields.Create(curr, nameof(curr.RecordType)));
				currentTransaction.SkippedEntries.Add(curr);

				prev = curr;
				_cursor++;
			}
		}

		/// <summary>
		/// Same lookup as the parameterless overload, but a mismatch is also written to the shared
		/// validation result under the given context, level and number. The message names the
		/// record type found, or the end of the list when the cursor is out of range.
		/// </summary>
		public T CurrentItem<T>(string context, ValidationLevel level, int number) where T : BradetroEDIRecordBase
		{
			T item = GetCurrentItem<T>();
			if (item == null)
			{
				// Checked after GetCurrentItem, which may already have moved the cursor past MSG
				// records, so the reported record and position are the first non-MSG record found.
				if (CursorInRange)
				{
					var found = _records[_cursor];
					if (found != null)
					{
						this.Validation.Add(context, level, number, "A [" + typeof(T).Name + "]-record was expected, but a [" + found.RecordType + "] was found.", _cursor, ValidatedFields.Create(found, nameof(found.RecordType)));
					}
				}
				else
				{
					this.Validation.Add(context, level, number, "A [" + typeof(T).Name + "]-record was expected, but the end of the transaction was already reached.", _cursor, null);
				}
			}
			return item;
		}

		public T CurrentItem<T>() where T : BradetroEDIRecordBase
		{
			return GetCurrentItem<T>();
		}

		/// <summary>
		/// Returns the record at the cursor as T, or null. MSG records in front of it are buffered
		/// and stepped over, so even a failed lookup can leave the cursor further on, at the first
		/// non-MSG record. Buffered messages are handed to a record only when it matches T.
		/// </summary>
		private T GetCurrentItem<T>() where T : BradetroEDIRecordBase
		{
			if (_cursor < 0 || _cursor >= _records.Count)
				return null;

			BradetroEDIRecordBase record = _records[_cursor];
			while (record is MSG_Message message)
			{
				_pendingMessages.Add(message);
				NextRecord();
				// MSG records at the end of the list stay buffered; there is no record to take them.
				if (!CursorInRange)
					return null;
				record = _records[_cursor];
			}

			if (record is T result)
			{
				record.Messages.AddRange(_pendingMessages);
				_pendingMessages.Clear();
				return result;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Lazy iterator: the cursor is read when enumeration starts, not when the method is
		/// called. It yields consecutive transaction records that share the first record's number
		/// and never moves the shared cursor.
		/// </summary>
		internal IEnumerable<TransactionRecordBase> GetAllRecordsOfCurrentTransaction()
		{
			int tmpCursor = _cursor;

			TransactionRecordBase t = _records.ElementAtOrDefault(tmpCursor) as TransactionRecordBase;

			if (t != null)
			{
				string transactionNumber = t.TransactionNumber;
				while (t != null && t.TransactionNumber.Equals(transactionNumber))
				{
					yield return t;
					tmpCursor++;
					t = _records.ElementAtOrDefault(tmpCursor) as TransactionRecordBase;
				}
			}
		}

		internal IEnumerable<BradetroEDIRecordBase> Records
		{
			get
			{
				foreach (var item in _records)
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Returns null for a null header or for a record that does not start a cached run.
		/// </summary>
		internal List<TransactionRecordBase> GetTransaction(TransactionHeaderRecordBase transactionHeader)
		{
			if (transactionHeader == null)
				return null;
			_transactionCache.TryGetValue(transactionHeader, out List<TransactionRecordBase> records);
			return records;
		}

		/// <summary>
		/// Scans backward from the record before the cursor and returns the nearest record of type
		/// T, or null when none exists down to index zero. The record under the cursor is never
		/// considered.
		/// </summary>
		public T GetPreviousRecordOfType<T>() where T : TransactionRecordBase
		{
			var cursorFind = this._cursor - 1;
			while (!(cursorFind < 0))
			{
				var t = _records[cursorFind--] as T;
                if (t != null)
                {
					return t;
                }
			}
			return default(T);
		}

        /// <summary>
        /// Records the finding at the current cursor position, so callers must add it before moving
        /// on.
        /// </summary>
        public void AddValidationItem(string context, ValidationLevel level, int number, string reason, ValidatedFields validatedFields)
        {
			this.Validation.Add(context, level, number, reason, this._cursor, validatedFields);
        }
    }

	/// <summary>
	/// Entry point for parsing. It runs the sync path or hands the same path to a BackgroundWorker
	/// and forwards its progress and completion as events.
	/// </summary>
	public class BradetroEDIParserManager
	{
		/// <summary>
		/// Carries one parse's inputs to the worker thread. Each constructor fills only the source
		/// its DoWork handler reads: stream, file name or rows.
		/// </summary>
		class AsyncArgs
		{
			public StreamReader StreamReader { get; private set; } = null;
			public string Filename { get; private set; }
			public IList<string> Rows { get; private set; }
			public ValidationManagerBase ValidationManager { get; private set; }

			public AsyncArgs(StreamReader streamReader, string fileName, ValidationManagerBase validationManager)
			{
				this.StreamReader = streamReader;
				this.Filename = fileName;
				this.ValidationManager = validationManager;
			}

			public AsyncArgs(string fileName, ValidationManagerBase validationManager)
			{
				this.Filename = fileName;
				this.ValidationManager = validationManager;
			}

			public AsyncArgs(IList<string> rows, string fileName, ValidationManagerBase validationManager)
			{
				this.Rows = rows;
				this.Filename = fileName;
				this.ValidationManager = validationManager;
			}
		}

		public event EventHandler<ProgressChangedEventArgs> ParserProgressChanged;
		public event EventHandler<DevFsFunctions.Events.EventArgs<BradetroEDIParserResult>> ParserFinished;

		/// <summary>
		/// Replaced by ParseEnvelope on every parse, so it always refers to the latest run.
		/// </summary>
		private BradetroEDIParserWorkerData _workerData;
		private BradetroEDIRecordAttributeCache _cwrRecordAttributeCache;
		private BradetroEDIRecordClassAttributeCache _ediClassCache;
		DateTime _start;
		/// <summary>
		/// The current Parse call's start log, merged into its result: the record class cache's
		/// entries and this run's start message.
		/// </summary>
		private Log _initLog;
		/// <summary>
		/// Filled once by the record class cache in the constructor and copied into every run's
		/// start log, so its entries appear in each result.
		/// </summary>
		private readonly Log _classCacheLog = new Log();

		public BradetroEDIParserManager()
		{
			_initLog = new Log();
			_cwrRecordAttributeCache = new BradetroEDIRecordAttributeCache();
			_ediClassCache = new BradetroEDIRecordClassAttributeCache();
			_ediClassCache.Init(_classCacheLog);

			// Placeholder until InitializeParserStart stamps the real start time.
			_start = DateTime.MaxValue;
		}

		/// <summary>
		/// Returns an error result when the codes are not ready or the file does not exist.
		/// Otherwise it returns the finished result (sync) or null (async, with the result sent
		/// through ParserFinished).
		/// </summary>
		public BradetroEDIParserResult Parse(string filename, bool async, ValidationManagerBase validationManager)
		{
			BradetroEDIParserResult result = InitializeParserStart("Start parsing Bradetro-EDI file [" + filename + "].", filename);
			if (result != null)
			{
				return result;
			}

			//File exists?
			if (!File.Exists(filename))
			{
				return CreateResultOnError("File [" + filename + "] not found.", filename);
			}

			if (async)
			{
				var bw = new BackgroundWorker();
				bw.WorkerReportsProgress = true;
				bw.RunWorkerCompleted += ParserCompletedHandler;
				bw.ProgressChanged += ParserProgressHandler;
				bw.DoWork += ParseFilenameDoHandler;

				bw.RunWorkerAsync(new AsyncArgs(filename, validationManager));
				return null;
			}
			else
			{
				return ParseFilenameSync(filename, validationManager, null);
			}
		}

		/// <summary>
		/// The caller keeps ownership of the stream reader: it is read to its end but not disposed
		/// here. In async mode it is read on the worker thread after this call returns.
		/// </summary>
		public BradetroEDIParserResult Parse(StreamReader streamReader, string filename, bool async, ValidationManagerBase validationManager)
		{
			BradetroEDIParserResult result = InitializeParserStart("Start parsing Bradetro-EDI file stream [" + filename + "].", filename);
			if (result != null)
			{
				return result;
			}

			if (streamReader == null)
			{
				return CreateResultOnError("Internal error: Stream reader for file [" + filename + "] was NULL.", filename);
			}

			if (async)
			{
				var bw = new BackgroundWorker();
				bw.WorkerReportsProgress = true;
				bw.RunWorkerCompleted += ParserCompletedHandler;
				bw.ProgressChanged += ParserProgressHandler;
				bw.DoWork += ParseStreamDoHandler;

				bw.RunWorkerAsync(new AsyncArgs(streamReader, filename, validationManager));
				return null;
			}
			else
			{
				return ParseStreamSync(streamReader, filename, validationManager, null);
			}
		}

		/// <summary>
		/// A null or empty row list is rejected before any worker is started.
		/// </summary>
		public BradetroEDIParserResult Parse(IList<string> rows, string filename, bool async, ValidationManagerBase validationManager)
		{
			BradetroEDIParserResult result = InitializeParserStart("Start parsing rows of Bradetro-EDI file [" + filename + "].", filename);
			if (result != null)
			{
				return result;
			}

			if (rows == null || rows.Count == 0)
			{
				return CreateResultOnError("Rows of file [" + filename + "] are empty.", filename);
			}

			if (async)
			{
				var bw = new BackgroundWorker();
				bw.WorkerReportsProgress = true;
				bw.RunWorkerCompleted += ParserCompletedHandler;
				bw.ProgressChanged += ParserProgressHandler;
				bw.DoWork += ParseRowsDoHandler;

				bw.RunWorkerAsync(new AsyncArgs(rows, filename, validationManager));
				return null;
			}
			else
			{
				return ParseRowsSync(rows, filename, validationManager, null);
			}
		}

		#region Filename-methods

		private void ParseFilenameDoHandler(object sender, DoWorkEventArgs e)
		{
			if (e.Argument is AsyncArgs args)
			{
				// The worker is passed along so the sync path can report progress; on a direct
				// sync call it is null and every ReportProgress call is skipped.
				e.Result = ParseFilenameSync(args.Filename, args.ValidationManager, sender as BackgroundWorker);
			}
			else
			{
				e.Result = CreateResultOnError("Error calling method [ParseFilenameDoHandler]: Wrong argument type [" + e.Argument?.GetType().Name + "].", string.Empty);
			}
		}

		private BradetroEDIParserResult ParseFilenameSync(string filename, ValidationManagerBase validationManager, BackgroundWorker worker)
		{
			worker?.ReportProgress(0, "Opening file [" + filename + "].");

			StreamReader sr;
			try
			{
				sr = new StreamReader(filename);
			}
			catch (Exception ex)
			{
				return CreateResultOnError("Error reading file [" + filename + "]: " + ex.GetBaseException().Message, filename);
			}

			// Disposes the reader this method opened, after the stream path has read all rows.
			using (sr)
			{
				return ParseStreamSync(sr, filename, validationManager, worker);
			}
		}

		#endregion

		#region Stream-methods

		private void ParseStreamDoHandler(object sender, DoWorkEventArgs e)
		{
			if (e.Argument is AsyncArgs args)
			{
				e.Result = ParseStreamSync(args.StreamReader, args.Filename, args.ValidationManager, sender as BackgroundWorker);
			}
			else
			{
				e.Result = CreateResultOnError("Error calling method [ParseStreamDoHandler]: Wrong argument type [" + e.Argument?.GetType().Name , string.Empty);
			}
		}

		private BradetroEDIParserResult ParseStreamSync(StreamReader streamReader, string filename, ValidationManagerBase validationManager, BackgroundWorker worker)
		{
			worker?.ReportProgress(5, "Reading file [" + filename + "].");

			// Reads the whole input into memory before parsing, so a read error yields an error
			// result with no records at all.
			List<string> rows = new List<string>();
			try
			{
				string tmpRow;
				while ((tmpRow = streamReader.ReadLine()) != null)
				{
					rows.Add(tmpRow);
				}
			}
			catch (Exception ex)
			{
				return CreateResultOnError("Error reading stream of file [" + filename + "]: " + ex.GetBaseException().Message, filename);
			}

			return ParseRowsSync(rows, filename, validationManager, worker);
		}

		#endregion

		#region Rows-methods

		private void ParseRowsDoHandler(object sender, DoWorkEventArgs e)
		{
			if (e.Argument is AsyncArgs args)
			{
				e.Result = ParseRowsSync(args.Rows, args.Filename, args.ValidationManager, sender as BackgroundWorker);
			}
			else
			{
				e.Result = CreateResultOnError("Error calling method [ParseRowsDoHandler]: Wrong argument type [" + e.Argument?.GetType().Name,  string.Empty);
			}
		}

		private BradetroEDIParserResult ParseRowsSync(IList<string> rows, string filename, ValidationManagerBase validationManager, BackgroundWorker worker)
		{
			return CallParsingSteps(rows, filename, validationManager, worker);
		}

		#endregion

		/// <summary>
		/// e.Result holds whatever the DoWork handler stored, so listeners always get a result,
		/// including error results built there.
		/// </summary>
		private void ParserCompletedHandler(object sender, RunWorkerCompletedEventArgs e)
		{
			ParserFinished?.Invoke(sender, new DevFsFunctions.Events.EventArgs<BradetroEDIParserResult>(e.Result as BradetroEDIParserResult));
		}

		private void ParserProgressHandler(object sender, ProgressChangedEventArgs e)
		{
			ParserProgressChanged?.Invoke(sender, e);
		}

		/// <summary>
		/// Runs the stages in order: rows to flat records, flat records to hierarchy, then
		/// validation. Validation runs only if no error has been logged and at least one
		/// transaction was built. Any exception is logged as an error and the partial result is
		/// returned; End stays unset in that case. If the codes are not ready, the result holds
		/// only the start log.
		/// </summary>
		private BradetroEDIParserResult CallParsingSteps(IList<string> rows, string filename, ValidationManagerBase validationManager, BackgroundWorker worker)
		{
			BradetroEDIParserResult result = new BradetroEDIParserResult();
			result.FileName = filename;
			result.Start = _start;
			result.Log.Merge(_initLog);

			if (BradetroCodes.Instance.Ready)
			{
				try
				{
					//Rows to CWR-Records (flat) //
					worker?.ReportProgress(10, "Converting rows to Bradetro-EDI records for file [" + result.FileName + "].");
					result.Log.Add("Start converting rows to Bradetro-EDI records for file [" + result.FileName + "].", EnumLogLevel.Info, LogMsgType.ParsingProgress);
					Rows2CwrRecords(rows, result);


					//Records to hierarchie (nested) //
					worker?.ReportProgress(20, "Creating hierarchical structure for file [" + result.FileName + "].");
					result.Log.Add("Start creating hierarchical structure for file [" + result.FileName + "].", EnumLogLevel.Info, LogMsgType.ParsingProgress);
					result.Hierarchy = ParseEnvelope(result.Flat, result.ValidationResult);


					if (result.Log.CountByType(EnumLogLevel.Error) == 0 && result.Hierarchy?.TotalTransactionCount > 0)
					{
						//Validation //
						worker?.ReportProgress(60, "Run Validation for file [" + result.FileName + "].");
						result.Log.Add("Start Validation of Bradetro-EDI records for file [" + result.FileName + "].", EnumLogLevel.Info, LogMsgType.ParsingProgress);
						validationManager?.Validate(result);
					}

					//Parsing finished ///
					worker?.ReportProgress(100, "Parsing finished for file [" + result.FileName + "].");
					result.End = DateTime.Now;
					result.Log.Add("Finished parsing data of Bradetro-EDI file [" + result.FileName + "].", EnumLogLevel.Info, LogMsgType.ParsingProgress);
				}
				catch(Exception ex)
				{
					result.Log.Add("Error parsing file [" + result.FileName + "]: " + ex.GetBaseException().Message, EnumLogLevel.Error, LogMsgType.ParsingProgress);
				}
			}

			return result;
		}

		/// <summary>
		/// Row numbers start at 1 and count every row. Rows the factory returns null for are
		/// dropped, so a record's place in Flat can differ from its row number.
		/// </summary>
		private void Rows2CwrRecords(IList<string> rows, BradetroEDIParserResult parserResultItem)
		{
			int counter = 0;
			foreach (var row in rows)
			{
				var record = BradetroEDIRecordBase.Factory(row, ++counter, parserResultItem, _cwrRecordAttributeCache, _ediClassCache);
				if (record != null)
				{
					parserResultItem.Flat.Add(record);
				}
			}
		}

		/// <summary>
		/// Includes the latest start log but not a start time.
		/// </summary>
		private BradetroEDIParserResult CreateResultOnError(string errorMessage, string filename)
		{
			BradetroEDIParserResult parserResultItem = new BradetroEDIParserResult();
			parserResultItem.FileName = filename;
			parserResultItem.Log.Merge(_initLog);
			parserResultItem.Log.Add(errorMessage, EnumLogLevel.Error, LogMsgType.ParsingProgress);
			return parserResultItem;
		}

		/// <summary>
		/// Resets the start time and start log for this call and returns null when parsing may go
		/// on. The non-null result it returns otherwise is the final answer for the caller.
		/// </summary>
		private BradetroEDIParserResult InitializeParserStart(string startMessage, string filename)
		{
			_start = DateTime.Now;
			_initLog = new Log();
			_initLog.Merge(_classCacheLog);
			_initLog.Add(startMessage, EnumLogLevel.Info, LogMsgType.ParsingProgress);

			//Is BradetroCodes ready?
			if (!BradetroCodes.Instance.Ready)
			{
				BradetroEDIParserResult result = new BradetroEDIParserResult();
				result.FileName = filename;
				result.Log.Merge(_initLog);
				result.Log.Add("Unable to run parser due to error(s) when loading the Bradetro Codes.", EnumLogLevel.Error, LogMsgType.Internal);
				return result;
			}
			return null;
		}

		#region Hierarchic ///

		/// <summary>
		/// Only a leading transmission header starts the group chain; without one, a file-level
		/// error is recorded and the transmission is returned empty.
		/// </summary>
		private Transmission ParseEnvelope(List<BradetroEDIRecordBase> records, ValidationResult validation)
		{
			//create this early to share validation container
			_workerData = new BradetroEDIParserWorkerData(records, validation);
			Transmission transmission = new Transmission();

			HDR_TransmissionHeader header = _workerData.CurrentItem<HDR_TransmissionHeader>("File", ValidationLevel.File, 2);
			if (header != null)
			{
				transmission.Header = header;
				_workerData.NextRecord();
				ParseStateGroupHeader(transmission);
			}

			return transmission;
		}

		/// <summary>
		/// Each loop pass takes the record at the cursor as a transaction header (logging an
		/// out-of-order error if it is not one), fetches its cached run, builds the transaction and
		/// moves past it. The loop ends at a group trailer or at the end of the records.
		/// </summary>
		private void ParseStateGroupHeader(Transmission transmission)
		{
			GRH_GroupHeader groupHeader = _workerData.CurrentItem<GRH_GroupHeader>("File", ValidationLevel.File, 3);
			if (groupHeader != null)
			{
				var group = new Group();
				group.Header = groupHeader;

				transmission.Groups.Add(group);
				_workerData.NextRecord();

				GRT_GroupTrailer trailer = null;
				// A new type cache is built and initialized for every group.
				BradetroEDITransactionTypeCache transactionTypeCache = new BradetroEDITransactionTypeCache();
				transactionTypeCache.Init();

				do
				{
					//Transaction
					var transactionHeaderRecord = _workerData.CurrentItem<TransactionHeaderRecordBase>("Transaction", ValidationLevel.Transaction, RejectionCode.UnexpectedRecordEncounteredOrRecordOutOfOrder);

					List<TransactionRecordBase> records = _workerData.GetTransaction(transactionHeaderRecord);
					// Runs even when the header lookup failed, so the result depends on how
					// TransactionBase.Create handles a null header and run.
					var trans = TransactionBase.Create(transactionHeaderRecord, records, transactionTypeCache);

					if (trans != null)
					{
						group.Transactions.Add(trans);
					}

					// When the current record was not a transaction record, this only forwards to
					// the next one, so unexpected records inside a group are reported once and
					// then passed over.
					_workerData.NextTransaction();
					trailer = _workerData.CurrentItem<GRT_GroupTrailer>();
				}
				while (trailer == null && _workerData.CursorInRange);


				//End of file reached => GRT missing?
				if (trailer == null)
				{
					// Logged at the cursor position, which is now past the end of the records.
					_workerData.AddValidationItem("File", ValidationLevel.File, 4, "End of file was reached without finding an enclosing GRT record.", ValidatedFields.Create(groupHeader, String.Empty));
				}
				else
				{
					group.Trailer = trailer;
					_workerData.NextRecord();
					ParseStateGRT(transmission);
				}
			}
		}

		/// <summary>
		/// After a group trailer, either another group follows (peeked without logging, since its
		/// absence is not an error) or a transmission trailer is required. ParseStateGroupHeader is
		/// re-entered, so the call depth grows with each additional group.
		/// </summary>
		private void ParseStateGRT(Transmission transmission)
		{
			if (_workerData.CurrentItem<GRH_GroupHeader>() != null)
			{
				ParseStateGroupHeader(transmission);
			}
			else
			{
				TRL_TransmissionTrailer trailer = _workerData.CurrentItem<TRL_TransmissionTrailer>("File", ValidationLevel.File, 7);
				if (trailer != null)
				{
					transmission.Trailer = trailer;
					_workerData.NextRecord();
					ParseStateTRL();
				}
			}
		}

		/// <summary>
		/// Anything left after the trailer is an error. MSG records count too, because the range is
		/// checked before CurrentItem skips over them.
		/// </summary>
		private void ParseStateTRL()
		{
			if (_workerData.CursorInRange)
				_workerData.AddValidationItem("File", ValidationLevel.File, 5, "A transmission trailer (TRL) must be the last entry.", ValidatedFields.Create(_workerData.CurrentItem<BradetroEDIRecordBase>(), nameof(BradetroEDIRecordBase.RecordType)));
		}

		#endregion

		/// <summary>
		/// Reads year, month and day from the first eight characters (four, two and two). Blank
		/// input, non-numeric parts or an impossible date such as month 13 all give null instead of
		/// throwing.
		/// </summary>
		public static DateTime? ParseDateString(string source)
		{
			if (string.IsNullOrWhiteSpace(source))
			{
				return null;
			}

			string yearOnly = source.SaveSubString(0, 4);
			string monthOnly = source.SaveSubString(4, 2);
			string dayOnly = source.SaveSubString(6, 2);

			try
			{
				return new DateTime(Convert.ToInt32(yearOnly), Convert.ToInt32(monthOnly), Convert.ToInt32(dayOnly));
			}
			catch (Exception)
			{
				return null;
			}
		}

	}

}
