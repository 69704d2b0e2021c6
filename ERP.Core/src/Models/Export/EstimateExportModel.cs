/*
 * Gathers what is needed to export an estimate: plain ids and a date, plus the estimate data,
 * structure details, bill of materials and recent order rows passed to one of four constructors.
 * Customer, series, destination and cost name are not stored; each read of those getters queries a
 * new database context on the selected connection string and returns the result. The first three
 * constructors take the older estimate and order row types. The fourth takes the newer result item
 * and, when it has linked estimates, builds one child export model per linked estimate in
 * LinkedEstimateExportModels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.DynaEstimates;

namespace ERP.Core.Models.Export
{
  public class EstimateExportModel
  {
    //Params
    public BomModel BomModel { get; set; }
    public int CustomerId { get; set; }
    public int? DestinationId { get; set; }
    public int CostId { get; set; }
    public DateTime Date { get; set; }

    public Customer Customer
    {
      get
      {
        // Related entities are included so they are loaded before the context is disposed on
        // return; null is returned when no customer matches CustomerId.
        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          return context.Customers.Include(x => x.PaymentMethod).Include(x => x.SalesAgent).Include(x => x.SalesAgent2).Include(x => x.Deadline).Include(x => x.PalletServiceIdComboBoxItem).FirstOrDefault(x => x.Id == CustomerId);
      }
    }

    public CustomerSeries CustomerSeries
    {
      get
      {
        // The series id is read from the first new-style estimate. Only the result-item
        // constructor fills NewEstimateModels, so this getter is meant for those exports.
        int? seriesId = NewEstimateModels.FirstOrDefault().Params.SeriesId;

        // When IsNullOrZero reports the id empty, null is returned without a query.
        if (seriesId.IsNullOrZero())
          return null;

        // Both keys must match, so customer 12 with series 3 yields that customer's row for series
        // 3, or null if none exists.
        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          return context.CustomerSeries.Include(x => x.PaymentMethod).Include(x => x.SalesAgent2).Include(x => x.SalesAgent).Include(x => x.Deadline).FirstOrDefault(x => x.CustomerId == CustomerId && x.SeriesId == seriesId.Value);
      }
    }

    public Destination Destination
    {
      get
      {
        // With a null DestinationId no row matches and null is returned.
        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          return context.Destinations.Include(x => x.City).Include(x => x.TransportArea).FirstOrDefault(x => x.Id == DestinationId);
      }
    }

    public string Cost
    {
      get
      {
        // Only the Name of the combo-box item whose Id is CostId is fetched, or null when none
        // matches.
        using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
          return context.ComboBoxItems.Where(x => x.Id == CostId).Select(x => x.Name).FirstOrDefault();
      }
    }

    /// <summary>
    /// Owner of the estimate, set by every constructor from the estimate's entity or params.
    /// </summary>
    private int? _userId { get; set; }

    public string PrintedBy
    {
      get
      {
        // Tries the authentication entity first, then a plain user record, and falls back to the
        // current user when neither is found for _userId.
        if (SessionHandler.GetAuthenticationEntity(_userId) is AuthenticationEntity authenticationEntity)
          return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
        else if (SessionHandler.GetUser(_userId) is User user)
          return user.Username;

        return AuthenticationHelper.CurrentUser.Username;
      }
    }

    public List<DynaEstimateStructureDetailModel> PlainEstimateStructureDetailModels { get; set; }
    public List<EstimateStructureItem> NewPlainEstimateStructureDetailModels { get; set; }
    public ObservableCollection<SummaryStructureDetail> SummaryStructureDetails { get; set; }
    public List<EstimateModel> EstimateModels { get; set; }
    public List<EstimateResultItem> NewEstimateModels { get; set; }
    public EstimateResultItem MultiEstimateModel { get; set; }
    private List<SalesOrderRowModel> _salesOrderReportRows;

    public List<SalesOrderRowModel> SalesOrderReportRows
    {
      get => _salesOrderReportRows;
      set
      {
        // A null or empty assignment is ignored and the previous list kept. Otherwise only the
        // five rows with the latest order dates are stored, newest first; eight rows become five.
        if (value != null && value.Any())
          _salesOrderReportRows = value.OrderByDescending(x => x.Entity.Order.Date).Take(5).ToList();
      }
    }

    private List<LiteOrderRowItem> _newSalesOrderReportRows;

    public List<LiteOrderRowItem> NewSalesOrderReportRows
    {
      get => _newSalesOrderReportRows;
      set
      {
        // Same rule as the older row list, sorting on OrderDate.
        if (value != null && value.Any())
          _newSalesOrderReportRows = value.OrderByDescending(x => x.OrderDate).Take(5).ToList();
      }
    }

    //Linked
    public List<EstimateExportModel> LinkedEstimateExportModels { get; set; }

    /// <summary>
    /// estimateModels must be non-empty, because the user id comes from its first element.
    /// </summary>
    public EstimateExportModel(int customerId, int? destinationId, int costId, DateTime date, List<DynaEstimateStructureDetailModel> plainEstimateStructureDetailModels, List<EstimateModel> estimateModels, BomModel bomModel, List<SalesOrderRowModel> salesOrderReportRows = null)
    {
      CustomerId = customerId;
      DestinationId = destinationId;
      CostId = costId;
      Date = date;
      PlainEstimateStructureDetailModels = plainEstimateStructureDetailModels;
      EstimateModels = estimateModels;
      BomModel = bomModel;
      SalesOrderReportRows = salesOrderReportRows;
      _userId = estimateModels.First().Entity.UserId;
    }

    /// <summary>
    /// Same as the previous constructor, but also stores the summary structure details.
    /// </summary>
    public EstimateExportModel(int customerId, int? destinationId, int costId, DateTime date, List<DynaEstimateStructureDetailModel> plainEstimateStructureDetailModels, ObservableCollection<SummaryStructureDetail> summaryStructureDetail, List<EstimateModel> estimateModels, BomModel bomModel, List<SalesOrderRowModel> salesOrderReportRows = null)
    {
      CustomerId = customerId;
      DestinationId = destinationId;
      CostId = costId;
      Date = date;
      PlainEstimateStructureDetailModels = plainEstimateStructureDetailModels;
      SummaryStructureDetails = summaryStructureDetail;
      EstimateModels = estimateModels;
      BomModel = bomModel;
      SalesOrderReportRows = salesOrderReportRows;
      _userId = estimateModels.First().Entity.UserId;
    }

    public EstimateExportModel(int customerId, int? destinationId, int costId, DateTime date, List<DynaEstimateStructureDetailModel> plainEstimateStructureDetailModels, EstimateModel estimateModel, BomModel bomModel, List<SalesOrderRowModel> salesOrderReportRows = null)
    {
      CustomerId = customerId;
      DestinationId = destinationId;
      CostId = costId;
      Date = date;
      PlainEstimateStructureDetailModels = plainEstimateStructureDetailModels;
      // A single estimate is wrapped in a one-element list, so readers of EstimateModels handle
      // both cases alike.
      EstimateModels = new List<EstimateModel>() { estimateModel };
      BomModel = bomModel;
      SalesOrderReportRows = salesOrderReportRows;
      _userId = estimateModel.Entity.UserId;
    }

    public EstimateExportModel(int customerId, int? destinationId, int costId, DateTime date, List<EstimateStructureItem> plainEstimateStructureDetailModels, EstimateResultItem estimateResultItem, BomModel bomModel, List<LiteOrderRowItem> salesOrderReportRows = null)
    {
      CustomerId = customerId;
      DestinationId = destinationId;
      CostId = costId;
      Date = date;
      NewPlainEstimateStructureDetailModels = plainEstimateStructureDetailModels;
      BomModel = bomModel;
      NewSalesOrderReportRows = salesOrderReportRows;
      NewEstimateModels = new List<EstimateResultItem>() { estimateResultItem };
      _userId = estimateResultItem.Params.UserId;

      // Without linked estimates the model lists itself as its only linked model, so callers can
      // always iterate LinkedEstimateExportModels.
      LinkedEstimateExportModels = new List<EstimateExportModel>() { this };

      if (estimateResultItem.LinkedEstimates != null && estimateResultItem.LinkedEstimates.Any())
      {
        // The parent item is kept as MultiEstimateModel, and NewEstimateModels is replaced by the
        // linked items only, so the parent is not among them.
        MultiEstimateModel = estimateResultItem;
        NewEstimateModels = new List<EstimateResultItem>();
        NewEstimateModels.AddRange(estimateResultItem.LinkedEstimates);

        LinkedEstimateExportModels = new List<EstimateExportModel>();
        // Each linked estimate gets its own model with a BomModel built from its own params. It
        // shares the customer, destination, cost, date, structure and order rows. The recursive
        // call repeats the linked check on each child. A parent with three linked estimates yields
        // three children and no entry for itself.
        LinkedEstimateExportModels.AddRange(estimateResultItem.LinkedEstimates.Select(x => new EstimateExportModel(customerId, destinationId, costId, date, plainEstimateStructureDetailModels, x, new BomModel(x.Params.Bom), salesOrderReportRows)).ToList());
      }
    }
  }
}
