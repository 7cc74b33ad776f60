/*
 * One cash-register session, opened by a user with a starting amount and later closed with a
 * counted final amount and a closing user id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.AspNetCore.Identity;

namespace SistemaGestionAcademias.Models
{
    public class CajaDiaria
    {
        public int Id { get; set; }
        public decimal MontoInicialCaja { get; set; }
        /// <summary>
        /// Stays null until the session is closed; the cash test stores the counted 68.5 here.
        /// </summary>
        public decimal? MontoFinalReal { get; set; }
        public string? Observaciones { get; set; }
        public bool EstaCerrada { get; set; }
        public DateTime FechaApertura { get; set; }
        public DateTime? FechaCierre { get; set; }
        public string? UsuarioAperturaId { get; set; }
        public IdentityUser? UsuarioApertura { get; set; }
        public string? UsuarioCierreId { get; set; }
        /// <summary>
        /// Points EF at Pago.CajaDiariaId, which is nullable, so a payment can exist outside any
        /// session.
        /// </summary>
        [ForeignKey(nameof(Pago.CajaDiariaId))]
        public List<Pago> Pagos { get; set; } = new();
    }
}
