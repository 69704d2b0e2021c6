using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Database = ERP.Database;
using Domain = ERP.Domain;

namespace ERP.Core.Models
{
	/// <summary>
	/// Classe "modello di dominio" per la gestione delle informazioni della Cultura.
	/// </summary>
	public class CultureModel : Domain.BaseModel<Database.Culture, Database.IGenericTable<Database.ITableField>>
	{
		#region Properties

		/// <summary>
		/// Codice della cultura utilizzata come riferimento predefinita.
		/// </summary>
		public static string FallbackCultureCode
		{ get; set; } = "it-IT";

		/// <summary>
		/// Ottiene il percorso del file immagine contenente l'icona della nazione della cultura.
		/// </summary>
		public string IconPath => $"/Resources/Images/Cultures/{base.Entity.Code}.png";

		/// <summary>
		/// Ottiene un'istanza del oggetto <see cref="System.Globalization.CultureInfo"/> rappresentate questa cultura.
		/// </summary>
		public System.Globalization.CultureInfo CultureInfo => BuildCulture(base.Entity.Code);

		/// <summary>
		/// Ottiene il codice della cultura "piattaforma" predefinita.
		/// </summary>
		public static string DefaultCultureCode => ERP.Domain.Components.AppSettings.GetValue("Culture.DefaultCulture");

		#endregion

		#region Constructors

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="CultureModel"/>.
		/// </summary>
		public CultureModel() : base()
		{ }

		/// <summary>
		/// Inizializza una nuova istanza della classe <see cref="CultureModel"/>.
		/// </summary>
		/// <param name="entity">Entità su cui basare il nuovo modello.</param>
		public CultureModel(Database.Culture entity = null) : base(entity ?? new Database.Culture()) { }

		#endregion

		#region Methods

		/// <summary>
		/// Costruisce un oggetto CultureInfo in base al codice della cultura.
		/// </summary>
		/// <param name="code">Codice della cultura da utilizzare per ritornare l'oggetto CultureInfo.</param>
		/// <returns>Oggetto CultureInfo del codice di input.</returns>
		public static System.Globalization.CultureInfo BuildCulture(string code)
		{
			// Throws for a null or unrecognised culture code, before any installation-specific
			// change is applied.
			var culture = new System.Globalization.CultureInfo(code);

			// Installation checks run in a fixed order and each of the first four returns at once,
			// so a later check never adds to an earlier one's changes.
			if (Components.CustomizedCode.IsQuameren())
			{
				// Number, currency and percent separators are all set here, e.g. 1234.5 shows as
				// 1,234.5.
				culture.NumberFormat.NumberDecimalSeparator = ".";
				culture.NumberFormat.NumberGroupSeparator = ",";
				culture.NumberFormat.CurrencyDecimalSeparator = ".";
				culture.NumberFormat.CurrencyGroupSeparator = ",";
				culture.NumberFormat.PercentDecimalSeparator = ".";
				culture.NumberFormat.PercentGroupSeparator = ",";

				return culture;
			}

			if (Components.CustomizedCode.IsZaldaren())
			{
				culture.NumberFormat.NumberDecimalSeparator = ".";
				culture.NumberFormat.NumberGroupSeparator = ",";
				culture.NumberFormat.CurrencyDecimalSeparator = ".";
				culture.NumberFormat.CurrencyGroupSeparator = ",";
				culture.NumberFormat.PercentDecimalSeparator = ".";
				culture.NumberFormat.PercentGroupSeparator = ",";

				return culture;
			}

			// The reverse layout, comma for decimals and dot for grouping, e.g. 1234.5 shows as
			// 1.234,5, again for all three formats.
			if (Components.CustomizedCode.IsPapelera())
			{
				culture.NumberFormat.NumberDecimalSeparator = ",";
				culture.NumberFormat.NumberGroupSeparator = ".";
				culture.NumberFormat.CurrencyDecimalSeparator = ",";
				culture.NumberFormat.CurrencyGroupSeparator = ".";
				culture.NumberFormat.PercentDecimalSeparator = ",";
				culture.NumberFormat.PercentGroupSeparator = ".";

				return culture;
			}

			if (Components.CustomizedCode.IsMagno())
			{
				culture.NumberFormat.NumberDecimalSeparator = ".";
				culture.NumberFormat.NumberGroupSeparator = ",";
				culture.NumberFormat.CurrencyDecimalSeparator = ".";
				culture.NumberFormat.CurrencyGroupSeparator = ",";
				culture.NumberFormat.PercentDecimalSeparator = ".";
				culture.NumberFormat.PercentGroupSeparator = ",";

				return culture;
			}

			// For every other installation except these three, only plain number separators switch
			// to comma decimal and dot grouping; currency and percent keep the culture defaults.
			if (!Components.CustomizedCode.IsRalvatia() &&
				!Components.CustomizedCode.IsCca() &&
				!Components.CustomizedCode.IsPrilebex())
			{
				culture.NumberFormat.NumberDecimalSeparator = ",";
				culture.NumberFormat.NumberGroupSeparator = ".";
			}

			// Reached only by installations not returned above, so the first day of the week can
			// be combined with the separator change just made.
			if (Components.CustomizedCode.IsMaghreb())
			{
				culture.DateTimeFormat.FirstDayOfWeek = DayOfWeek.Sunday;
			}

			// A new CultureInfo is built on every call, so changes made here never alter a shared
			// culture object.
			return culture;
		}

		/// <summary>
		/// Esegue il parsing di una cultura per ritornare la versione "disponibile" nella piattaforma.
		/// </summary>
		/// <remarks>
		/// Prova innanzitutto a restituire la cultura corrispondente al codice passato come parametro, se presente nel database.
		/// In caso contrario prova ad approssimarla ad una cultura "nazionale", ovvero una qualsiasi cultura che inizia con lo stesso prefisso della nazione.
		/// In caso contrario utilizza la cultura di riferimento predefinita.
		/// </remarks>
		/// <param name="code">Codice della cultura.</param>
		/// <returns>Codice della cultura "disponibile" nella piattaforma.</returns>
		public static string ParseCultureAndGetAvailableOne(string code)
		{
			#region Checks

			// Null or empty input goes straight to the fallback without touching the database.
			if (string.IsNullOrEmpty(code))
				return FallbackCultureCode;

			#endregion

			// Lookups ignore soft-deleted cultures, so a deleted exact match falls through to the
			// country match.
			using (var dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Verifico se la lingua esiste nel db
				var cultureSearched = dbContext.Cultures.Any(x => x.IsDeleted == false && x.Code == code);

				// Se la lingua è presente allora ritorno la lingua stessa
				if (cultureSearched == true)
					return code;


				// Altrimenti provo ad approssimarla ad una lingua "nazionale"
				string country = code.Substring(0, Math.Min(2, code.Length));
				// Matches on the first two characters, e.g. "en-AU" with no exact row matches any
				// active code starting with "en"; with several matches the row chosen depends on
				// database order.
				Database.Culture culture = dbContext.Cultures.Where(x => x.IsDeleted == false && x.Code.StartsWith(country)).FirstOrDefault();

				// Se la nazione della lingua esiste allora imposto la lingua nazionale, altrimenti imposto quella di default
				return culture?.Code ?? FallbackCultureCode;
			}
		}

		/// <summary>
		/// Ottiene l'informazione corrispondente all'identificativo specificato.
		/// </summary>
		/// <param name="id">Identificativo dell'informazione da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indica le proprietà di navigazione da caricare.</param>
		/// <returns>Informazione corrispondente all'identificativo specificato, oppure null se l'identificativo non esiste.</returns>
		public override Database.Culture GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			// Per-call context, disposed before returning; the culture is detached.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				// Cast to IQueryable so the reassigned Include results keep the same variable
				// type.
				var dbSetQuery = dbContext.Cultures as System.Linq.IQueryable<Database.Culture>;

				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// A missing id returns null.
				return dbSetQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
			}
		}

		/// <summary>
		/// Ottiene le informazioni che soddisfano il predicato specificato.
		/// </summary>
		/// <param name="predicate">Predicato per filtrare le informazioni da ottenere.</param>
		/// <param name="defaultIncludes">Collection di stringhe che indicano le proprietà di navigazione da caricare.</param>
		/// <returns>Le informazioni che soddisfano il predicato specificato.</returns>
		public override IEnumerable<Database.Culture> GetEntities(System.Linq.Expressions.Expression<Func<Database.Culture, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			// Same pattern; rows are materialized before the context is disposed.
			using (Database.ErpDatabaseContainer dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				var dbSetQuery = dbContext.Cultures as System.Linq.IQueryable<Database.Culture>;

				if (defaultIncludes != null)
					foreach (string include in defaultIncludes)
						dbSetQuery = dbSetQuery.Include(include);

				// ToList must stay inside the using block.
				return dbSetQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
			}
		}

		#endregion
	}
}
