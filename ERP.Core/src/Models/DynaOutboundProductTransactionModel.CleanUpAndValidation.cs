/*
 * Releases and validates a product transaction model. CleanUp first runs the base cleanup, then
 * disposes each held related model or collection of models and nulls its field. Validate supplies
 * default error and warning validators before returning the base result.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        public override void CleanUp()
        {
            // Base cleanup runs before any of the related models here are released.
            base.CleanUp();
            // Each block tests the backing field, so a member that was never set is skipped.
            // Nulling the field afterwards makes a repeated CleanUp call skip models that were
            // already disposed.
            if (_transactionTypeModel != null)
            {
                TransactionTypeModel.Dispose();
                _transactionTypeModel = null;
            }

            if (_dynaOutboundProductTransactionRowModels != null)
            {
                // Every row in the collection is disposed before the collection reference is
                // dropped; an empty collection is simply nulled.
                foreach (var dynaOutboundProductTransactionRowModel in DynaOutboundProductTransactionRowModels)
                {
                    dynaOutboundProductTransactionRowModel.Dispose();
                }
                _dynaOutboundProductTransactionRowModels = null;
            }

            if (_customerModel != null)
            {
                CustomerModel.Dispose();
                _customerModel = null;
            }

            if (_palletMovementProductTransactionRowModels != null)
            {
                foreach (var dynaOutboundProductTransactionRowModel in PalletMovementProductTransactionRowModels)
                {
                    dynaOutboundProductTransactionRowModel.Dispose();
                }
                _palletMovementProductTransactionRowModels = null;
            }

            if (_palletMovementModels != null)
            {
                foreach (var palletMovementModel in PalletMovementModels)
                {
                    palletMovementModel.Dispose();
                }
                _palletMovementModels = null;
            }

            if (_parsedModelsList != null)
            {
                foreach (var parsedMovementModel in ParsedModelsList)
                {
                    parsedMovementModel.Dispose();
                }
                _parsedModelsList = null;
            }

            if (_parsedPalletMovementByDestination != null)
            {
                foreach (var parsedMovementModel in ParsedPalletMovementByDestination)
                {
                    parsedMovementModel.Dispose();
                }
                _parsedPalletMovementByDestination = null;
            }

            if (_parsedPalletMovementByProduct != null)
            {
                foreach (var parsedMovementModel in ParsedPalletMovementByProduct)
                {
                    parsedMovementModel.Dispose();
                }
                _parsedPalletMovementByProduct = null;
            }

            if (_parsedSubjects != null)
            {
                foreach (var subjectModel in ParsedSubjects)
                {
                    subjectModel.Dispose();
                }

                _parsedSubjects = null;
            }

        }

        public override bool Validate()
        {
            // Default validators are created only when none is assigned, so a validator set
            // earlier is kept, and the one created here is reused on later calls.
            if (Validator == null)
            {
                Validator = new DynaOutboundProductTransactionValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new DynaOutboundProductTransactionWarningValidator();
            }

            // The outcome is whatever the base validation returns.
            return base.Validate();
        }
    }
}
