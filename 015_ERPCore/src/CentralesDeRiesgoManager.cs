using ERP.DAL.Repositories;
using ERP.Entities;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Serialization;
using System.Xml.Serialization;
using ERP.DAL;
using ERP.DAL.Core;
using ERP.Constants;

namespace ERP.Core
{
    public class CentralesDeRiesgoManager
    {
        #region Propiedades de contexto y APIControler
        private DAL.Core.ERPContext DC { get; set; }

        public UnitOfWorkEF UoW { get; set; } = null;
        public CentralesDeRiesgoManager(UnitOfWorkEF UoW)
        {
            this.UoW = UoW;
            DC = UoW.DC;

        }
        #endregion
        #region Data Credito
        private async Task GenerateDataCreditoInternal(inforiesgo currentRutaVentDet)
        {
        }
        /// <summary>
        /// Detaching first, by default, drops tracked InfoRiesgo entities so stale tracked copies
        /// are not reused during generation.
        /// </summary>
        public async Task GenerateDataCredito(inforiesgo currentInforiesgo,bool detachEntries = true)
        {
           
           if (detachEntries) { UoW.InfoRiesgoRepo.DetachEntries(); };
           await GenerateDataCreditoInternal(currentInforiesgo);
        }



        #endregion
    }
}
