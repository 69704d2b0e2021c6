/*
 * Checks each non-deleted delivery of a sales order row and adds a failure to the validation
 * context for every broken rule. One database context is opened for the whole pass and is used to
 * read the stored shipping date, the lead time calendar and destination timetables. Deliveries
 * linked to product transaction rows, and existing deliveries whose shipping date has not changed,
 * are skipped. The rest are checked for holidays, destination opening hours, shipping before the
 * row's own date and shipping in the past, with some checks switched by app settings or
 * customized-code flags.
 */
using System;
using System.Linq;
using Data = System.Data.Entity;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SalesOrderRowDeliveryValidator : AbstractValidator<BaseModel<SalesOrderRow, IGenericTable<ITableField>>>
    {
        public SalesOrderRowDeliveryValidator()
        {
            // The model is cast to SalesOrderRowModel so the rule can reach the row entity, its
            // deliveries and its ShippingDate.
            RuleFor(salesOrderRowModel => salesOrderRowModel as SalesOrderRowModel).Custom((salesOrderRowModel, context) =>
            {
                using (ErpDatabaseContainer entityFrameworkContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ToList runs the filtered query before each delivery is wrapped in a new
                    // DeliveryModel, and every exit path of the loop body disposes that model.
                    foreach (DeliveryModel deliveryModel in salesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)))
                    {
                        //Si el envío está enlazado a otros albaranes, no realizamos la comprobación.
                        if (deliveryModel.HasLinkedProductTransactionRow)
                        {
                            deliveryModel.Dispose();
                            continue;
                        }

                        //En las modificaciones, solo se realizarán comprobaciones cuando se modifique la fecha de envío.
                        if (!deliveryModel.Entity.IsNew)
                        {
                            // If no non-deleted row matches, FirstOrDefault gives
                            // DateTime.MinValue, which differs from any real date, so the checks
                            // still run.
                            DateTime shippingDate = entityFrameworkContext.Deliveries.Where(x => !x.IsDeleted && x.Id == deliveryModel.Entity.Id).Select(x => x.ShippingDate).FirstOrDefault();
                            if (shippingDate == deliveryModel.Entity.ShippingDate)
                            {
                                deliveryModel.Dispose();
                                continue;
                            }
                        }

                        if (CustomizedCode.IsDORDANIA())
                        {
                            // TruncateTime compares only the date part, so a calendar entry
                            // matches a shipping date at any hour of that day.
                            LeadTimeCalendarDate leadTimeCalendarDate = entityFrameworkContext.LeadTimeCalendarDates.Where(x => !x.IsDeleted).Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.Date) == System.Data.Entity.DbFunctions.TruncateTime(deliveryModel.Entity.ShippingDate)).FirstOrDefault();
                            if (leadTimeCalendarDate != null && leadTimeCalendarDate.IsHoliday)
                            {
                                context.AddFailure("¡Envío en un día festivo!");
                            }
                        }

                        if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldCheckDestinationTimeTables"))
                        {
                            if (!deliveryModel.Entity.DestinationId.IsNullOrZero())
                            {
                                // The opening hours are checked only when the shipping date
                                // carries a time. For example, 14:30 is checked, while 00:00
                                // counts as no time and is skipped.
                                if (deliveryModel.Entity.ShippingDate.Hour != 0 || deliveryModel.Entity.ShippingDate.Minute != 0)
                                {
                                    if (!DestinationHelper.IsDestinationOpen(entityFrameworkContext, deliveryModel.Entity.DestinationId.Value, deliveryModel.Entity.ShippingDate))
                                    {
                                        context.AddFailure("¡El destino no está abierto!");
                                    }
                                }
                            }
                        }

                        if (!AppSettings.GetValue<bool>("Advanced.Orders.ShouldIgnoreShippingDatesCheck"))
                        {
                            if (deliveryModel.ShippingDate < salesOrderRowModel.ShippingDate)
                            {
                                // Builds the delivery label from the zero-based row number and
                                // sequence. For example, RowNumber 2 and Sequence 0 give "03.1".
                                string deliverySequence = $"{(salesOrderRowModel.Entity.RowNumber + 1):00}.{(deliveryModel.Entity.Sequence + 1)}";
                                context.AddFailure(string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.Orders.Add.DeliverySalesShippingDate"), deliverySequence, $"{salesOrderRowModel.ShippingDate:dd/MM/yyyy}"));
                            }
                        }

                        // When either of these customized-code checks is true, the past-date check
                        // below is skipped.
                        if(CustomizedCode.IsVellalor() || CustomizedCode.IsLandebex())
                        {
                            deliveryModel.Dispose();
                            continue;
                        }

                        // DateTime.Today is midnight, so any time on the current day passes this
                        // check.
                        if (deliveryModel.ShippingDate < DateTime.Today)
                        {
                            string deliverySequence = $"{(salesOrderRowModel.Entity.RowNumber + 1):00}.{(deliveryModel.Entity.Sequence + 1)}";
                            context.AddFailure(string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.Orders.Add.DeliveryShippingDate"), deliverySequence));
                        }

                        deliveryModel.Dispose();
                    }
                }
            });
        }
    }
}
