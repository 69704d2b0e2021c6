namespace ERP.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Resumen.
        /// </summary>
        internal static string Entities_Default_Properties_Summary_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Summary.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resumen.
        /// </summary>
        internal static string Entities_Default_Properties_SummaryLower_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.SummaryLower.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proveedor.
        /// </summary>
        internal static string Entities_Default_Properties_Supplier_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Supplier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código de proveedor.
        /// </summary>
        internal static string Entities_Default_Properties_SupplierCode_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.SupplierCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Título.
        /// </summary>
        internal static string Entities_Default_Properties_Title_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A.
        /// </summary>
        internal static string Entities_Default_Properties_To_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.To.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A exportar.
        /// </summary>
        internal static string Entities_Default_Properties_ToExport_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.ToExport.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lista a exportar.
        /// </summary>
        internal static string Entities_Default_Properties_ToExportList_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.ToExportList.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código de transacción.
        /// </summary>
        internal static string Entities_Default_Properties_TransactionTypeCode_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.TransactionTypeCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descripción.
        /// </summary>
        internal static string Entities_Default_Properties_TransactionTypeDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.TransactionTypeDescription.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipos de transacción excluidos.
        /// </summary>
        internal static string Entities_Default_Properties_TransactionTypesToExclude_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.TransactionTypesToExclude.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo.
        /// </summary>
        internal static string Entities_Default_Properties_Type_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Type.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Udc.
        /// </summary>
        internal static string Entities_Default_Properties_Udc_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Udc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UdM.
        /// </summary>
        internal static string Entities_Default_Properties_UdM_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.UdM.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Desbloqueado.
        /// </summary>
        internal static string Entities_Default_Properties_Unlocked_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Unlocked.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hasta.
        /// </summary>
        internal static string Entities_Default_Properties_Until_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Until.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actualizado el.
        /// </summary>
        internal static string Entities_Default_Properties_UpdatedAt_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.UpdatedAt.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usado.
        /// </summary>
        internal static string Entities_Default_Properties_Used_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Used.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuario.
        /// </summary>
        internal static string Entities_Default_Properties_User_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.User.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valor.
        /// </summary>
        internal static string Entities_Default_Properties_Value_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Value.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valor/Ud.
        /// </summary>
        internal static string Entities_Default_Properties_ValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.ValuePerUnit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valores.
        /// </summary>
        internal static string Entities_Default_Properties_Values_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Values.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valores.
        /// </summary>
        internal static string Entities_Default_Properties_ValuesSection_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.ValuesSection.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %IVA.
        /// </summary>
        internal static string Entities_Default_Properties_VatPercentage_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.VatPercentage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehículo.
        /// </summary>
        internal static string Entities_Default_Properties_Vehicle_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Vehicle.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo de vehículo.
        /// </summary>
        internal static string Entities_Default_Properties_VehicleType_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.VehicleType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versión.
        /// </summary>
        internal static string Entities_Default_Properties_Version_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Version.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Semanas.
        /// </summary>
        internal static string Entities_Default_Properties_Weeks_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Weeks.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %Peso.
        /// </summary>
        internal static string Entities_Default_Properties_WeightPercentage_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.WeightPercentage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ancho.
        /// </summary>
        internal static string Entities_Default_Properties_Width_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Properties.Width.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entero.
        /// </summary>
        internal static string Entities_Default_Types_Integer_Label {
            get {
                return ResourceManager.GetString("Entities.Default.Types.Integer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tiempo transcurrido carga (min).
        /// </summary>
        internal static string Entities_Deliveries_Properties_MaxLoadTime_Label {
            get {
                return ResourceManager.GetString("Entities.Deliveries.Properties.MaxLoadTime.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sólo servibles de Stock.
        /// </summary>
        internal static string Entities_Deliveries_Properties_ShowOnlyInStock_Label {
            get {
                return ResourceManager.GetString("Entities.Deliveries.Properties.ShowOnlyInStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sólo servibles de Jefatura Stock.
        /// </summary>
        internal static string Entities_Deliveries_Properties_ShowOnlyOnAdministrativeStock_Label {
            get {
                return ResourceManager.GetString("Entities.Deliveries.Properties.ShowOnlyOnAdministrativeStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mostrar pendientes viajes.
        /// </summary>
        internal static string Entities_Deliveries_Properties_ShowPlanned_Label {
            get {
                return ResourceManager.GetString("Entities.Deliveries.Properties.ShowPlanned.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mantener visible los filtros.
        /// </summary>
        internal static string Entities_DeliveriesReport_Properties_IsFilterAlwaysVisible_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveriesReport.Properties.IsFilterAlwaysVisible.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan de carga.
        /// </summary>
        internal static string Entities_DeliveriesReport_Properties_Load_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveriesReport.Properties.Load.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disponibilidad.
        /// </summary>
        internal static string Entities_Delivery_Properties_AvailabilityType_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.AvailabilityType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Referencia del pedido.
        /// </summary>
        internal static string Entities_Delivery_Properties_CallOffReference_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.CallOffReference.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrasar fecha envío.
        /// </summary>
        internal static string Entities_Delivery_Properties_DecreaseShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.DecreaseShippingDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantidad primer envío.
        /// </summary>
        internal static string Entities_Delivery_Properties_FirstShippingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.FirstShippingQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grupo.
        /// </summary>
        internal static string Entities_Delivery_Properties_GroupType_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.GroupType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Referencia.
        /// </summary>
        internal static string Entities_Delivery_Properties_HolderReference_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.HolderReference.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adelantar fecha envío.
        /// </summary>
        internal static string Entities_Delivery_Properties_IncreaseShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.IncreaseShippingDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CPs implicados:.
        /// </summary>
        internal static string Entities_Delivery_Properties_InvolvedDestinations_Text {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.InvolvedDestinations.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Es la única entrega.
        /// </summary>
        internal static string Entities_Delivery_Properties_IsTheOnlyDelivery_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.IsTheOnlyDelivery.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transacción vinculada.
        /// </summary>
        internal static string Entities_Delivery_Properties_LinkedProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.LinkedProductTransaction.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viaje vinculado.
        /// </summary>
        internal static string Entities_Delivery_Properties_LinkedTrip_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.LinkedTrip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerancia salida.
        /// </summary>
        internal static string Entities_Delivery_Properties_LoadedOutTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.LoadedOutTolerance.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fecha máxima carga.
        /// </summary>
        internal static string Entities_Delivery_Properties_MaxLoadDate_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.MaxLoadDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sin procesar.
        /// </summary>
        internal static string Entities_Delivery_Properties_NotProcessed_Text {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.NotProcessed.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ordenado.
        /// </summary>
        internal static string Entities_Delivery_Properties_OrderedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.OrderedQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        internal static string Entities_Delivery_Properties_PendantOrderedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.PendantOrderedQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aviso tolerancia.
        /// </summary>
        internal static string Entities_Delivery_Properties_PermittedToleranceWarning_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.PermittedToleranceWarning.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planificadas.
        /// </summary>
        internal static string Entities_Delivery_Properties_PlannedDeliveries_Text {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.PlannedDeliveries.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerancia planificación.
        /// </summary>
        internal static string Entities_Delivery_Properties_PlannedOutTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.PlannedOutTolerance.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Procesado.
        /// </summary>
        internal static string Entities_Delivery_Properties_Processed_Text {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.Processed.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Procesadas.
        /// </summary>
        internal static string Entities_Delivery_Properties_ProcessedDeliveries_Text {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProcessedDeliveries.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Producido.
        /// </summary>
        internal static string Entities_Delivery_Properties_ProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProducedQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tolerancia fabricación.
        /// </summary>
        internal static string Entities_Delivery_Properties_ProductedOutTolerance_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProductedOutTolerance.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Delivery_Properties_ProductHolderReference_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProductHolderReference.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entrega de producto.
        /// </summary>
        internal static string Entities_Delivery_Properties_ProductionDelivery_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProductionDelivery.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Referencia de producción.
        /// </summary>
        internal static string Entities_Delivery_Properties_ProductionOrigin_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ProductionOrigin.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Devuelto.
        /// </summary>
        internal static string Entities_Delivery_Properties_ReturnedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ReturnedQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entrega de venta.
        /// </summary>
        internal static string Entities_Delivery_Properties_SalesDelivery_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.SalesDelivery.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Envíado.
        /// </summary>
        internal static string Entities_Delivery_Properties_ShippedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ShippedQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Envío.
        /// </summary>
        internal static string Entities_Delivery_Properties_Shipping_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.Shipping.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fecha de envío.
        /// </summary>
        internal static string Entities_Delivery_Properties_ShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ShippingDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantidad a enviar.
        /// </summary>
        internal static string Entities_Delivery_Properties_ShippingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ShippingQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantidad a enviar ({0}).
        /// </summary>
        internal static string Entities_Delivery_Properties_ShippingQuantityMQ_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ShippingQuantityMQ.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pend. Prog..
        /// </summary>
        internal static string Entities_Delivery_Properties_ToScheduleQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ToScheduleQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pend. Env..
        /// </summary>
        internal static string Entities_Delivery_Properties_ToShipQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.ToShipQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viaje.
        /// </summary>
        internal static string Entities_Delivery_Properties_Trip_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.Trip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to % Camión.
        /// </summary>
        internal static string Entities_Delivery_Properties_TruckPercentage_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.TruckPercentage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to % Camión.
        /// </summary>
        internal static string Entities_Delivery_Properties_TruckPercentageWithoutSymbol_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.TruckPercentageWithoutSymbol.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantidades.
        /// </summary>
        internal static string Entities_Delivery_Properties_Values_Label {
            get {
                return ResourceManager.GetString("Entities.Delivery.Properties.Values.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cantidad.
        /// </summary>
        internal static string Entities_DeliveryCheck_Properties_OutboundQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryCheck.Properties.OutboundQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color de modo.
        /// </summary>
        internal static string Entities_DeliveryMode_Properties_DeliveryModeColor_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryMode.Properties.DeliveryModeColor.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Es peligroso.
        /// </summary>
        internal static string Entities_DeliveryMode_Properties_IsBlocking_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryMode.Properties.IsBlocking.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Es ejecutivo.
        /// </summary>
        internal static string Entities_DeliveryMode_Properties_IsExecutive_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryMode.Properties.IsExecutive.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código.
        /// </summary>
        internal static string Entities_DeliveryModes_Code_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryModes.Code.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descripción.
        /// </summary>
        internal static string Entities_DeliveryModes_Description_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryModes.Description.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transporte por defecto.
        /// </summary>
        internal static string Entities_DeliveryModes_Properties_DefaultCarriageType_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryModes.Properties.DefaultCarriageType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prioridad.
        /// </summary>
        internal static string Entities_DeliveryModes_Properties_Priority_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryModes.Properties.Priority.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sólo pendientes / abiertas.
        /// </summary>
        internal static string Entities_DeliveryReport_FIlter_ShowOnlyOpen_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryReport.FIlter.ShowOnlyOpen.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filas de viaje.
        /// </summary>
        internal static string Entities_DeliveryReport_Properties_HasLinkedTripRow_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryReport.Properties.HasLinkedTripRow.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrasada.
        /// </summary>
        internal static string Entities_DeliveryReport_Properties_LateDelivery_Label {
            get {
                return ResourceManager.GetString("Entities.DeliveryReport.Properties.LateDelivery.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ubicación por defecto.
        /// </summary>
        internal static string Entities_Deposit_Properties_DefaultLocation_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.DefaultLocation.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo de almacén.
        /// </summary>
        internal static string Entities_Deposit_Properties_DepositType_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.DepositType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo de almacén.
        /// </summary>
        internal static string Entities_Deposit_Properties_HolderDepositType_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.HolderDepositType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En la entrada en esta planta.
        /// </summary>
        internal static string Entities_Deposit_Properties_IsInboundTemporary_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.IsInboundTemporary.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En la salida en esta planta.
        /// </summary>
        internal static string Entities_Deposit_Properties_IsTripDeparture_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.IsTripDeparture.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Producción por.
        /// </summary>
        internal static string Entities_Deposit_Properties_Machine_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.Machine.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Es almacén de control de calidad.
        /// </summary>
        internal static string Entities_Deposit_Properties_QualityDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.QualityDeposit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predeterminada para entradas.
        /// </summary>
        internal static string Entities_Deposit_Properties_setAsDefaultInboundLocation_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.setAsDefaultInboundLocation.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predeterminada para desdoblamiento.
        /// </summary>
        internal static string Entities_Deposit_Properties_setAsDefaultSplitLocation_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.setAsDefaultSplitLocation.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transacción para gestionar diferencias.
        /// </summary>
        internal static string Entities_Deposit_Properties_WMSTransferTransactionType_Label {
            get {
                return ResourceManager.GetString("Entities.Deposit.Properties.WMSTransferTransactionType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Añadir muelle.
        /// </summary>
        internal static string Entities_DepositLoadingZone_Properties_Add_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLoadingZone.Properties.Add.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editar muelle.
        /// </summary>
        internal static string Entities_DepositLoadingZone_Properties_Edit_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLoadingZone.Properties.Edit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Muelle.
        /// </summary>
        internal static string Entities_DepositLoadingZone_Properties_Title_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLoadingZone.Properties.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Muelles.
        /// </summary>
        internal static string Entities_DepositLoadingZones_Properties_Title_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLoadingZones.Properties.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ubicación.
        /// </summary>
        internal static string Entities_DepositLocation_Group_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Group.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Almacén.
        /// </summary>
        internal static string Entities_DepositLocation_Properties_Deposit_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Properties.Deposit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ubicación.
        /// </summary>
        internal static string Entities_DepositLocation_Properties_DepositLocation_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Properties.DepositLocation.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proveedor asociado.
        /// </summary>
        internal static string Entities_DepositLocation_Properties_DepositSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Properties.DepositSupplier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo de ubicación.
        /// </summary>
        internal static string Entities_DepositLocation_Properties_LocationType_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Properties.LocationType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Número máximo de palets.
        /// </summary>
        internal static string Entities_DepositLocation_Properties_PalletCapacity_Label {
            get {
                return ResourceManager.GetString("Entities.DepositLocation.Properties.PalletCapacity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Producción suspendida.
        /// </summary>
        internal static string Entities_Deposits_Properties_ProduceIsSuspended_Label {
            get {
                return ResourceManager.GetString("Entities.Deposits.Properties.ProduceIsSuspended.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destino en entregas por defecto.
        /// </summary>
        internal static string Entities_Destination_Properties_DefaultDestination_Message {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.DefaultDestination.Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código CP.
        /// </summary>
        internal static string Entities_Destination_Properties_FirstDestinationCode_Label {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.FirstDestinationCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código CP externo.
        /// </summary>
        internal static string Entities_Destination_Properties_FirstDestinationExternalCode_Label {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.FirstDestinationExternalCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CP.
        /// </summary>
        internal static string Entities_Destination_Properties_FirstDestinationName_Label {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.FirstDestinationName.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nombre holder origen.
        /// </summary>
        internal static string Entities_Destination_Properties_FirstHolderName_Label {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.FirstHolderName.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo de descarga.
        /// </summary>
        internal static string Entities_Destination_Properties_VehicleUnloadType_Label {
            get {
                return ResourceManager.GetString("Entities.Destination.Properties.VehicleUnloadType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hora fin.
        /// </summary>
        internal static string Entities_DestinationTimetable_Properties_EndHour_Label {
            get {
                return ResourceManager.GetString("Entities.DestinationTimetable.Properties.EndHour.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Día fin laboral.
        /// </summary>
        internal static string Entities_DestinationTimetable_Properties_EndWeekDay_Label {
            get {
                return ResourceManager.GetString("Entities.DestinationTimetable.Properties.EndWeekDay.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hora inicio.
        /// </summary>
        internal static string Entities_DestinationTimetable_Properties_StartHour_Label {
            get {
                return ResourceManager.GetString("Entities.DestinationTimetable.Properties.StartHour.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Día inicio laboral.
        /// </summary>
        internal static string Entities_DestinationTimetable_Properties_StartWeekDay_Label {
            get {
                return ResourceManager.GetString("Entities.DestinationTimetable.Properties.StartWeekDay.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dto. 1.
        /// </summary>
        internal static string Entities_DiscountProductCategory_RowDiscount1_Label {
            get {
                return ResourceManager.GetString("Entities.DiscountProductCategory.RowDiscount1.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dto. 2.
        /// </summary>
        internal static string Entities_DiscountProductCategory_RowDiscount2_Label {
            get {
                return ResourceManager.GetString("Entities.DiscountProductCategory.RowDiscount2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste por viaje.
        /// </summary>
        internal static string Entities_DistanceTransportCost_Properties_CostPerTrip_Label {
            get {
                return ResourceManager.GetString("Entities.DistanceTransportCost.Properties.CostPerTrip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distancia.
        /// </summary>
        internal static string Entities_DistanceTransportCost_Properties_Distance_Label {
            get {
                return ResourceManager.GetString("Entities.DistanceTransportCost.Properties.Distance.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distancia máxima.
        /// </summary>
        internal static string Entities_DistanceTransportCost_Properties_MaxDistance_Label {
            get {
                return ResourceManager.GetString("Entities.DistanceTransportCost.Properties.MaxDistance.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distancia mínima.
        /// </summary>
        internal static string Entities_DistanceTransportCost_Properties_MinDistance_Label {
            get {
                return ResourceManager.GetString("Entities.DistanceTransportCost.Properties.MinDistance.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nuevo coste por viaje.
        /// </summary>
        internal static string Entities_DistanceTransportCost_Properties_UpdatedCostPerTrip_Label {
            get {
                return ResourceManager.GetString("Entities.DistanceTransportCost.Properties.UpdatedCostPerTrip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nº carnet.
        /// </summary>
        internal static string Entities_Drivers_Properties_DrivingLicense_Label {
            get {
                return ResourceManager.GetString("Entities.Drivers.Properties.DrivingLicense.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fecha caducidad.
        /// </summary>
        internal static string Entities_Drivers_Properties_DrivingLicenseExpiration_Label {
            get {
                return ResourceManager.GetString("Entities.Drivers.Properties.DrivingLicenseExpiration.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sólo activos.
        /// </summary>
        internal static string Entities_Drivers_Properties_OnlyShowInActives_Label {
            get {
                return ResourceManager.GetString("Entities.Drivers.Properties.OnlyShowInActives.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mostrar todos.
        /// </summary>
        internal static string Entities_Drivers_Properties_ShowAll_Label {
            get {
                return ResourceManager.GetString("Entities.Drivers.Properties.ShowAll.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conexiones Dyna.
        /// </summary>
        internal static string Entities_DynaConnection_Properties_DynaConnections_Label {
            get {
                return ResourceManager.GetString("Entities.DynaConnection.Properties.DynaConnections.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interfaz.
        /// </summary>
        internal static string Entities_DynaConnection_Properties_Interface_Label {
            get {
                return ResourceManager.GetString("Entities.DynaConnection.Properties.Interface.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solicitud.
        /// </summary>
        internal static string Entities_DynaConnection_Properties_Request_Label {
            get {
                return ResourceManager.GetString("Entities.DynaConnection.Properties.Request.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bcc.
        /// </summary>
        internal static string Entities_Email_Properties_BccRecipients_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.BccRecipients.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cuerpo.
        /// </summary>
        internal static string Entities_Email_Properties_Body_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.Body.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cc.
        /// </summary>
        internal static string Entities_Email_Properties_CcRecipients_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.CcRecipients.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjuntos externos.
        /// </summary>
        internal static string Entities_Email_Properties_ExternalAttachments_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.ExternalAttachments.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incluirme en la lista de correos.
        /// </summary>
        internal static string Entities_Email_Properties_IncludeMySelfAsRecipients_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.IncludeMySelfAsRecipients.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Para.
        /// </summary>
        internal static string Entities_Email_Properties_Recipients_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.Recipients.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asunto.
        /// </summary>
        internal static string Entities_Email_Properties_Subject_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Properties.Subject.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usar formato HTML.
        /// </summary>
        internal static string Entities_Email_Settings_BodyFormat_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Settings.BodyFormat.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logo en la firma.
        /// </summary>
        internal static string Entities_Email_Settings_SignatureLogoPath_Label {
            get {
                return ResourceManager.GetString("Entities.Email.Settings.SignatureLogoPath.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horario.
        /// </summary>
        internal static string Entities_EmployeeDepartment_Properties_WorkTime_Label {
            get {
                return ResourceManager.GetString("Entities.EmployeeDepartment.Properties.WorkTime.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empleados del grupo de producto &apos;{0}&apos;.
        /// </summary>
        internal static string Entities_EmployeeProductGroup_EmployeeProductGroup_Label {
            get {
                return ResourceManager.GetString("Entities.EmployeeProductGroup.EmployeeProductGroup.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Añadir a cotización.
        /// </summary>
        internal static string Entities_Estimate_Properties_AddToQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.AddToQuote.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste A.
        /// </summary>
        internal static string Entities_Estimate_Properties_CostA_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CostA.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste B.
        /// </summary>
        internal static string Entities_Estimate_Properties_CostB_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CostB.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste C.
        /// </summary>
        internal static string Entities_Estimate_Properties_CostC_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CostC.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste D.
        /// </summary>
        internal static string Entities_Estimate_Properties_CostD_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CostD.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste.
        /// </summary>
        internal static string Entities_Estimate_Properties_CostId_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CostId.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generar cotizaciones.
        /// </summary>
        internal static string Entities_Estimate_Properties_CreateQuote_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CreateQuote.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coste actual.
        /// </summary>
        internal static string Entities_Estimate_Properties_CurrentCostId_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.CurrentCostId.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detalles.
        /// </summary>
        internal static string Entities_Estimate_Properties_Details_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.Details.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lotes.
        /// </summary>
        internal static string Entities_Estimate_Properties_Lots_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.Lots.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cotización.
        /// </summary>
        internal static string Entities_Estimate_Properties_Quote_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.Quote.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fecha cotización.
        /// </summary>
        internal static string Entities_Estimate_Properties_QuoteDate_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.QuoteDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notas cotización.
        /// </summary>
        internal static string Entities_Estimate_Properties_QuoteNotes_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.QuoteNotes.Label", resourceCulture);
            }
        }
    }
}
