using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe responsável por implementar as funcionalidades de adicionar na área de Note.
    /// </summary>
    public class NoteAddViewModel : BaseAddViewModel<NoteModel, Note>
    {
        #region Properties

        /// <summary>
        /// Identificador do tipo de Anotação.
        /// </summary>
        public int NoteUsageId { get; set; }

        /// <summary>
        /// Flag interna para controlar o fechamento da janela através do botão Salvar
        /// </summary>
        public bool HasSaved { get; set; }

        /// <summary>
        /// Lista de tipos de Anotação (Ex: GP, RQ).
        /// </summary>
        public List<NoteUsage> NoteUsages { get; set; }

        /// <summary>
        /// Always false, so the standard save path stays unavailable for this dialog.
        /// </summary>
        public override bool CanUserSave => false;
        #endregion

        #region Constructors

        /// <summary>
        /// Construtor padrão desta classe.
        /// </summary>
        public NoteAddViewModel(List<NoteUsage> noteUsages)
        {
            // Starts with an empty note each time the dialog opens.
            Model = new NoteModel();
            NoteUsages = noteUsages;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Salva as alterações no banco de dados.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // Only sets the flag the caller reads to close the window; nothing is written to the
            // database here.
            HasSaved = true;

            return true;
        }
        #endregion
    }
}
