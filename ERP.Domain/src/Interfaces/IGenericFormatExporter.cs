/*
 * Contract for exporting data to a file under a base path, starting from either a template folder
 * name or a template model object. Each start is offered as a callback form and as a Task form,
 * and the model-based ones also have an Unsafe counterpart. CollectDataToExport fills DataToExport
 * and can report progress through an optional two-int callback. ExportableObjectBuilder maps a
 * source object and a table field model to the value to export.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Paginator;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.Domain.Interfaces
{
	public interface IGenericFormatExporter<Entity> where Entity : class
	{
		#region Fields

		string FullName { get; set; }
		string ShortName { get; set; }
		string Extension { get; set; }
		object PdfTemplateModel { get; set; }
		string CustomFileName { get; set; }

		bool ExportAllPages { get; set; }
		Page FirstPage { get; set; }
		Page LastPage { get; set; }

		List<BaseModel<TableField, IGenericTable<ITableField>>> DynamicTableFields { get; set; }
		List<string> ColumnDimensions { get; set; }
		Resources Resources { get; set; }

		object DataSource { get; set; }
		#endregion Fields

		#region Methods

		void Export(string templateFolderName, string basePath, string customFileName, Action<string> callback);
		void Export(object pdfTemplateModel, string basePath, string customFileName, Action<string> callback);

		void UnsafeExport(object pdfTemplateModel, string basePath, string customFileName, Action<string> callback);

		Func<object, BaseModel<TableField, IGenericTable<ITableField>>, object> ExportableObjectBuilder { get; set; }

		/// <summary>
		/// The Task forms report through IProgress&lt;int&gt; and return a string; by default
		/// overwrite is off and folder creation is on.
		/// </summary>
		Task<string> ExportTask(string templateFolderName, string basePath, string customFileName, IProgress<int> progress,
			bool overwrite = false, bool createFolders = true);
		Task<string> ExportTask(object pdfTemplateModel, string basePath, string customFileName, IProgress<int> progress,
			bool overwrite = false, bool createFolders = true);

		Task<string> UnsafeExportTask(object pdfTemplateModel, string basePath, string customFileName, IProgress<int> progress,
			 bool overwrite = false, bool createFolders = true);

		string AsyncOpGroupName { get; set; }
		#endregion Methods

		#region Properties
	
		IGenericTable<ITableField> ExportTable { get; set; }

		/// <summary>
		/// The reportProgress callback defaults to null, so callers may collect without any
		/// progress reporting.
		/// </summary>
		void CollectDataToExport(Action<int, int> reportProgress = null);

		ExportableData DataToExport { get; set; }
		#endregion Properties
	}
}
