/*
 * Binds a list of Consegna records to list rows for a delivery or pickup run. Each row shows the
 * customer, the address, the DDT reference, the parcel count and a status line. Rows are inflated
 * once and then recycled. A ConsegnaViewHolder stored in each row's Tag keeps its TextViews, so a
 * reused row skips the lookups. The row's text, colours and background are chosen from the
 * record's ConsegnaRitiro code and its two outcome flags.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using static LorvaVel.Core.RsData;
using Android.Graphics;

namespace LorvaVel
{
    public class ConsegneAdapter : BaseAdapter<Consegna>
    {
        /// <summary>
        /// The list is stored by reference, not copied, so Count and the indexer always read its
        /// current contents.
        /// </summary>
        List<Consegna> _consegneList;
        public ConsegneAdapter(List<Consegna> consegneList)
        {
            _consegneList = consegneList;
        }

        public override Consegna this[int position]
        {
            get { return _consegneList[position]; }
        }

        public override int Count
        {
            get { return _consegneList.Count; }
        }

        /// <summary>
        /// The row position doubles as the item id, so ids are stable only while the list order
        /// does not change.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // re-use an existing view, if one is available
            // otherwise create a new one
            if (view == null)
            {
                // Inflating with attachToRoot false lets the ListView attach the row itself while
                // still applying the parent's layout params.
                view = LayoutInflater.From(parent.Context).
                            Inflate(Resource.Layout.ConsegnaItem, parent, false);

                TextView clienteDescr = view.FindViewById<TextView>(Resource.Id.ClienteDescr);
                TextView clienteIndVia = view.FindViewById<TextView>(Resource.Id.ClienteIndVia);
                TextView clienteIndLoc = view.FindViewById<TextView>(Resource.Id.ClienteIndLoc);
                TextView infoDDT = view.FindViewById<TextView>(Resource.Id.InfoDDT);
                TextView nrColli = view.FindViewById<TextView>(Resource.Id.NrColli);
                TextView datiConsegna = view.FindViewById<TextView>(Resource.Id.DatiConsegna);
                TextView datiConsegnaRitiro = view.FindViewById<TextView>(Resource.Id.DatiConsegnaRitiro);

                // The holder is built only for freshly inflated rows, and recycled rows already
                // carry one in Tag.
                view.Tag = new ConsegnaViewHolder()
                {
                    ClienteDescr = clienteDescr,
                    ClienteIndVia = clienteIndVia,
                    ClienteIndLoc = clienteIndLoc,
                    InfoDDT = infoDDT,
                    NrColli = nrColli,
                    DatiConsegna = datiConsegna,
                    DatiConsegnaRitiro= datiConsegnaRitiro
                };
            }

            // From here on every row, new or recycled, is fully rewritten. Each branch below
            // therefore sets both text and colours, so a recycled row never keeps the previous
            // item's look.
            ConsegnaViewHolder holder = (ConsegnaViewHolder)view.Tag;
            holder.ClienteDescr.Text = _consegneList[position].DescrizioneCliente;
            holder.ClienteIndVia.Text = _consegneList[position].Indirizzo;
            // Builds a line such as "20100 Milano (MI)" from Cap, Localita and Provincia.
            holder.ClienteIndLoc.Text = _consegneList[position].Cap + " " + _consegneList[position].Localita
                                + " (" + _consegneList[position].Provincia + ")";
            // Shows series, number and date, with the date formatted as dd/MM/yyyy.
            holder.InfoDDT.Text = _consegneList[position].SerieDDT + " "  + _consegneList[position].NumeroDDT + " "
                                 + _consegneList[position].DataDDT.ToString("dd/MM/yyyy");
            holder.NrColli.Text = _consegneList[position].NrColli.ToString();


            // Only the exact code "R" marks a pickup, and any other value, including null, is
            // shown as a delivery.
            if (_consegneList[position].ConsegnaRitiro == "R")
            {
                holder.DatiConsegnaRitiro.Text = "Ritiro:";
                holder.DatiConsegnaRitiro.SetTextColor(Android.Graphics.Color.ParseColor("#832f2f"));
            }
            else
            {
                holder.DatiConsegnaRitiro.Text = "Consegna:";
                holder.DatiConsegnaRitiro.SetTextColor(Android.Graphics.Color.Blue);
            }

            // MerceConsegnataSI is tested first, so if both outcome flags were set the row would
            // show as done.
            if (_consegneList[position].MerceConsegnataSI)
            {
                holder.DatiConsegna.Text = " Ok - Ore: " + _consegneList[position].DataOraConsegna.ToString("HH:mm");
                holder.DatiConsegna.SetTextColor(Android.Graphics.Color.LimeGreen);
                view.SetBackgroundColor(Android.Graphics.Color.LightGray);
            }
            else if (_consegneList[position].MerceConsegnataNO)
            {
                // A failed pickup shows no time, while a failed delivery also shows
                // DataOraConsegna as HH:mm.
                string testoDaMostrare = (_consegneList[position].ConsegnaRitiro == "R") ? "Non ritirato" :
                        "Non consegnato - Ore: " + _consegneList[position].DataOraConsegna.ToString("HH:mm");

                holder.DatiConsegna.Text = testoDaMostrare;
                holder.DatiConsegna.SetTextColor(Android.Graphics.Color.Red);
                view.SetBackgroundColor(Android.Graphics.Color.LightGray);
            }
            else
            {
                holder.DatiConsegna.Text = "Da effettuare";
                holder.DatiConsegna.SetTextColor(Android.Graphics.Color.Orange);
                // Pending rows get white at 0x40 alpha, a translucent tint, instead of the light
                // gray used for finished ones.
                view.SetBackgroundColor(Android.Graphics.Color.ParseColor("#40FFFFFF"));
            }

            return view;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object because View.Tag only accepts Java objects.
    /// </summary>
    public class ConsegnaViewHolder : Java.Lang.Object
    {
        public TextView ClienteDescr { get; set; }
        public TextView ClienteIndVia { get; set; }
        public TextView ClienteIndLoc { get; set; }

        public TextView InfoDDT { get; set; }
        public TextView NrColli { get; set; }
        public TextView DatiConsegna { get; set; }

        public TextView DatiConsegnaRitiro { get; set; }
    }

}
