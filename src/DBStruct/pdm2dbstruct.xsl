<?xml version="1.0" encoding="utf-8"?>
<!-- Converts a physical data model file (root Model) into the structure XML DesignDBDocument reads:
     each model becomes a table group holding its tables; a column of the table's primary key is a
     key field, a column of any of its keys is indexed; a table takes the place of its diagram
     symbol, which DesignDBTableElement scales by rectzoom and turns Y downwards. The number of an
     object's Id ("o12") is its sourceindex, which field links refer to; each join of a reference
     becomes a field link from the child table's column to the parent table's. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
	xmlns:a="attribute" xmlns:c="collection" xmlns:o="object">
	<xsl:key name="symbol" match="o:TableSymbol" use="c:Object/o:Table/@Ref"/>
	<xsl:template match="/">
		<dbstruct>
			<Items>
				<xsl:for-each select="//o:Model[c:Tables]">
					<tablegroup sourceindex="{substring(@Id,2)}" id="{a:Code}" text="{a:Name}">
						<Items>
							<xsl:apply-templates select="c:Tables/o:Table"/>
						</Items>
					</tablegroup>
				</xsl:for-each>
				<xsl:for-each select="//o:Reference/c:Joins/o:ReferenceJoin">
					<fieldlink sourceindex="{substring(@Id,2)}" id="{../../a:Code}" text="{../../a:Name}"
						sourceindex1="{substring(c:Object2/o:Column/@Ref,2)}" sourceindex2="{substring(c:Object1/o:Column/@Ref,2)}"/>
				</xsl:for-each>
			</Items>
		</dbstruct>
	</xsl:template>
	<xsl:template match="o:Table">
		<xsl:variable name="table" select="."/>
		<xsl:variable name="pk" select="c:Keys/o:Key[@Id=$table/c:PrimaryKey/o:Key/@Ref]"/>
		<!-- The symbol's rectangle ((left,top), (right,bottom)) with Y upwards becomes left,top,width,height. -->
		<xsl:variable name="r" select="translate(key('symbol',@Id)/a:Rect,'() ','')"/>
		<xsl:variable name="x1" select="substring-before($r,',')"/>
		<xsl:variable name="y1" select="substring-before(substring-after($r,','),',')"/>
		<xsl:variable name="p2" select="substring-after(substring-after($r,','),',')"/>
		<table sourceindex="{substring(@Id,2)}" tname="{a:Code}" desc="{a:Name}" remark="{a:Comment}" rectzoom="0.03"
			rect="{$x1},{$y1},{substring-before($p2,',') - $x1},{$y1 - substring-after($p2,',')}">
			<Items>
				<xsl:for-each select="c:Columns/o:Column">
					<field sourceindex="{substring(@Id,2)}" fname="{a:Code}" ftype="{substring-before(concat(a:DataType,'('),'(')}" fwidth="{a:Length}"
						desc="{a:Name}" remark="{a:Comment}" nullable="{not(a:Mandatory='1')}"
						key="{boolean($pk/c:Key.Columns/o:Column[@Ref=current()/@Id])}"
						indexed="{boolean($table/c:Keys/o:Key/c:Key.Columns/o:Column[@Ref=current()/@Id])}"/>
				</xsl:for-each>
			</Items>
		</table>
	</xsl:template>
</xsl:stylesheet>
